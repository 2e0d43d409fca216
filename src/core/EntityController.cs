/*
 * Holds an entity's tags, team, original team, type and party slot index. Spawned entities can
 * follow an owner's team: LinkTeam copies the owner's state and subscribes to its team-change
 * event. Every later SetTeam on the owner is then replayed on the linked entity.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityController : MonoBehaviour
{
    public List<string> Tags = new List<string>();
    public int Team;
    public int OriginalTeam = -1;
    public EntityType Type;

    /// <summary>
    /// -1 is the starting value until DefinePartyDataPosition assigns one.
    /// </summary>
    public int partyDataPosition = -1;

    /// <summary>
    /// With overrideOriginal false, the team changes temporarily and OriginalTeam keeps its value;
    /// listeners receive the same flag.
    /// </summary>
    public void SetTeam(int teamId, bool overrideOriginal = true)
    {
        Team = teamId;
        if (overrideOriginal)
        {
            OriginalTeam = teamId;
        }
        changeTeam?.Invoke(teamId, overrideOriginal);
    }

    public void LinkTeam(EntityController owner)
    {
        ownerRef = owner;
        OriginalTeam = owner.OriginalTeam;
        DefinePartyDataPosition(owner.GetPartyDataPosition());
        // SetTeam's default override also sets OriginalTeam to the owner's current Team.
        SetTeam(owner.Team);
        owner.changeTeam += SetTeam;
    }
    public EntityController GetOwner()
    {
        return ownerRef;
    }
    public void DefinePartyDataPosition(int _index = -1)
    {
        partyDataPosition = _index;
    }

    public int GetPartyDataPosition()
    {
        return partyDataPosition;
    }
    #region private
    System.Action<int, bool> changeTeam;
    EntityController ownerRef = null;
    #endregion

    #region Helpers
    public bool IsOfTag(string tag)
    {
        return Tags.Contains(tag);
    }
    #endregion
}
