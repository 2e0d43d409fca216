/*
 * Puts a non-boss target on a fresh team of its own through a MoshpitBuff, passing along the icon,
 * mask and sound settings.
 */
using System.Linq;
using UnityEngine;

public class MoshpitEffect : EffectBase
{
    [SerializeField] private Sprite buffIcon;
    [SerializeField] private Sprite vaccineBuffIcon;
    [SerializeField] private float duration = 10f;
    [SerializeField] private float vaccineDuration = 5f;
    [SerializeField] private GameObject maskPrefab;
    [SerializeField] private AudioClip audioClip;

    private static int nextTeamRef = 100;
    /// <summary>
    /// Cycles team ids 101, 102 and so on up to 998, then returns 100, then starts again at 101.
    /// </summary>
    private static int GetNextTeam()
    {
        nextTeamRef++;
        if (nextTeamRef == 999) nextTeamRef = 100;
        return nextTeamRef;
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        if (target.Tags.Contains("boss")) return;
        var newTeam = GetNextTeam();
        var moshpitBuff = new MoshpitBuff("MoshpitBuff", target, newTeam, duration, vaccineDuration, buffIcon, vaccineBuffIcon, maskPrefab,audioClip);
        // Targets without a BuffController get nothing.
        target.GetComponent<BuffController>()?.ReceiveBuff(moshpitBuff, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }
}
