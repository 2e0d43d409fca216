/*
 * Applies a SirenTauntBuff to targets not tagged boss, pulling them toward the activator's
 * position, or toward the owner's position without an activator. The buff lasts the serialized
 * base plus the duration attribute.
 */
using UnityEngine;

public class SirenTauntBuffEffect : EffectBase
{
    /// <summary>
    /// The default of -1 gives a buff with no timer of its own.
    /// </summary>
    [SerializeField] float duration = -1;
    [SerializeField] Sprite buffIcon;

    [SerializeField] SirenTauntMovement tauntMovement;
    
    float durationFinal;

    void Start() {
        // Start resets durationFinal to the base, so a LoadAttributes call made before Start loses
        // its bonus.
        durationFinal = duration;
    }
    

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        if (target.IsOfTag("boss")) return;
        
        var buffController = target.GetComponent<BuffController>();

        var tauntPosition = (Vector2)(activator ?? owner.gameObject).transform.position;
        
        buffController.ReceiveBuff(new SirenTauntBuff() {
            Sprite = buffIcon,
            Duration = durationFinal,
            TauntMovementRef = tauntMovement,
            TauntPosition = tauntPosition}, owner);

    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        

        durationFinal = duration + attributeController.GetAttribute("duration");

    }

}
