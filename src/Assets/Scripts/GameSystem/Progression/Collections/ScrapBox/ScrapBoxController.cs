/*
 * Counts up while a non-pet unit stands within 1.5 units, filling the casting bar over four
 * seconds. Once full, it turns the bar green and adds armor to every artificer-tagged unit within
 * 30 units. It then fades the box out and plays its effect.
 */
using System.Linq;
using UnityEngine;

public class ScrapBoxController : MonoBehaviour
{
    [SerializeField] private FXEffect fXEffect;

    private FadeAndDie fadeAndDie;
    private EntityController entity;
    private CastingBar castingBar;
    private float timerAux = 0;
    private bool complete;
    private float timerNeeded = 4;

    private void Awake()
    {
        entity = gameObject.GetComponentPlugged<EntityController>();
        castingBar = gameObject.GetComponentPlugged<CastingBar>();
        fadeAndDie = gameObject.GetComponentPlugged<FadeAndDie>();
    }

    private void Update()
    {
        if (complete) return;
        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, 1.5f, out var allEnemies, entity.Team, true, false)) return;

        allEnemies = allEnemies.Where(x => !x.IsOfTag("pet")).ToList();
        if (allEnemies.IsEmpty()) return;
        // Time builds up only on frames with a qualifying unit nearby, so stepping away pauses
        // progress instead of resetting it. After 2 s the bar shows 0.5.
        timerAux += Time.deltaTime;
        castingBar.SetValue(timerAux / timerNeeded);
        if (timerAux < timerNeeded) return;
        castingBar.SetValue(1);
        castingBar.SetColor(Color.green);
        // This is set before the artificer search, so the box stops counting even when no
        // artificer is found, and in that case it does not fade.
        complete = true;
        if (!TargetSelectionHelper.GetAllUnitsInRadius(transform.position, 30f, out var artificers, entity.Team, true, true)) return;
        artificers = artificers.Where(x => x.IsOfTag("artificer")).ToList();
        if (artificers.IsEmpty()) return;

        foreach (var artificer in artificers)
        {
            artificer.GetComponent<AttributeController>().AddAttributeValue("armor", new AttributeValue(2, 0));
        }
        fadeAndDie.Activate();
        fXEffect?.Activate(entity, entity, gameObject);
    }
}
