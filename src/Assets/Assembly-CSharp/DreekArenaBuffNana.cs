/*
 * Gives its target a DreekArenaBuffNanaAux buff that carries the three deity sprites, with the
 * owner as source. It does nothing when there is no target and, unlike the King effect, has no
 * difficulty check.
 */
using UnityEngine;

public class DreekArenaBuffNana : EffectBase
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

        target.GetComponent<BuffController>().ReceiveBuff(new DreekArenaBuffNanaAux()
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
