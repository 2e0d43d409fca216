/*
 * Gives its target a DreekArenaBuffKingAux buff that carries the three deity sprites, with the
 * owner as the buff's source. It does nothing when there is no target or when combat difficulty is
 * Boss.
 */
using UnityEngine;

public class DreekArenaBuffKing : EffectBase
{
    [SerializeField]
    private Sprite blankSprite;

    [SerializeField]
    private Sprite redSprite;

    [SerializeField]
    private Sprite blueSprite;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (target == null)
        {
            return;
        }

        if (CombatManager.GetInstance().Difficulty == CombatDifficulties.Boss)
        {
            return;
        }

        // The target needs a BuffController component for the buff to be received.
        target.GetComponent<BuffController>().ReceiveBuff(new DreekArenaBuffKingAux()
        {
            BlankSprite = blankSprite,
            RedSprite = redSprite,
            BlueSprite = blueSprite,
        },
        owner
        );
    }

    public override void LoadAttributes(AttributeController attributeController)
    {

    }
}
