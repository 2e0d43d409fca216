/*
 * Casts nextSkill when the FadeAndDie component raises OnDie. It uses the assigned component, or
 * else one found on this object in Awake, and the handler is attached only while this component is
 * enabled.
 */
using UnityEngine;

public class CastOnFadeDie : MonoBehaviour
{
    [SerializeField]
    private FadeAndDie fadeAndDie;
    [SerializeField]
    private BaseSkill nextSkill;

    private void Awake()
    {
        if (!fadeAndDie)
            fadeAndDie = gameObject.GetComponentPlugged<FadeAndDie>();
    }

    private void OnEnable()
    {
        fadeAndDie.OnDie += OnDeath;
    }

    private void OnDisable()
    {
        fadeAndDie.OnDie -= OnDeath;
    }

    private void OnDeath()
    {
        nextSkill.TrySkill(out _);
    }
}
