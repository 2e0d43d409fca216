/*
 * Casts nextSkill when the linked bullet counter starts a reload, which happens after every shot,
 * or, with triggerOnEnd set, when the counter refills. triggerOnEnd must stay fixed while the
 * component is enabled.
 */
using UnityEngine;

public class OnReload : MonoBehaviour
{
    [SerializeField] private BulletCounterSkill bulletSkill;
    [SerializeField] private BaseSkill nextSkill;
    [SerializeField] private bool triggerOnEnd;

    void OnEnable()
    {
        if (triggerOnEnd)
            bulletSkill.OnReloadEnd += CastSkill;
        else
            bulletSkill.OnReloadStart += CastSkill;
    }

    void OnDisable()
    {
        if (triggerOnEnd)
            bulletSkill.OnReloadEnd -= CastSkill;
        else
            bulletSkill.OnReloadStart -= CastSkill;
    }

    void CastSkill()
    {
        nextSkill.TrySkill(out float _);
    }
}
