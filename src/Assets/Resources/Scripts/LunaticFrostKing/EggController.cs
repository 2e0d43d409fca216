/*
 * Grows the egg to full scale over the hatch time, then spawns one chick at each configured offset
 * from the egg, tries the follow-up skill and destroys the egg. Any destruction of the egg leaves
 * a burst of tinted particles at double scale.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EggController : MonoBehaviour
{
    [SerializeField]
    private List<Vector2> troopPositions = new List<Vector2>();
    [SerializeField]
    private Color mainColor;
    [SerializeField]
    private ParticleSystem deathParticles;
    [SerializeField]
    private EntityController chickRef;
    [SerializeField]
    private float hatchDuration = 3f;
    [SerializeField]
    private BaseSkill nextSkill;

    private void Start()
    {
        if (DifficultyManager.Instance.Difficulty == 2)
        {
            // Difficulty 2 shortens the hatch; for example, the default 3 seconds becomes 2.25.
            hatchDuration -= 0.75f;
        }
        transform.DOScale(1f, hatchDuration).OnComplete(delegate
        {
            foreach (Vector2 troopPosition in troopPositions)
            {
                EntityController chick = Instantiate(chickRef, (Vector2)transform.position + troopPosition, Quaternion.identity);
                chick.gameObject.SetActive(true);
            }
            nextSkill?.TrySkill(out _);
            Destroy(gameObject);
        });
    }

    private void OnDestroy()
    {
        if (deathParticles)
        {
            ParticleSystem obj = Instantiate(deathParticles, base.transform.position, Quaternion.identity);
            obj.transform.localScale *= 2f;
            ParticleSystem.MainModule main = obj.main;
            main.startColor = mainColor;
            // Removes the particle copy after one cycle of its main duration.
            Destroy(obj.gameObject, obj.main.duration);
        }
    }
}
