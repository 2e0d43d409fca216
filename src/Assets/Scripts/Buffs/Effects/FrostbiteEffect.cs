/*
 * Creates a fresh FrostbiteBuff on each activation, with the configured sprites, sound and decay
 * delay, and hands it to the target's BuffController. That controller then stacks it onto any
 * existing buff. The stack size and the stun come from LoadAttributes.
 */
using UnityEngine;

public class FrostbiteEffect : EffectBase
{
    [SerializeField] private float stack = 25;
    [SerializeField] private Sprite activeFirstSprite;
    [SerializeField] private Sprite activeSprite;
    [SerializeField] private Sprite stackSprite;
    [SerializeField] private AudioClip activeSound;
    [SerializeField] private float stackPerLevel;
    [SerializeField] private float extraDecayTime;
    private AttributeValue stackAttribute;
    

    private float stunDuration;

    private void Awake()
    {
        // Seeds the stack amount so Activate works even if LoadAttributes never runs.
        stackAttribute = new AttributeValue(stack, 0);
    }

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target)
            return;

        var buffController = target.GetComponent<BuffController>();
        var buff = new FrostbiteBuff
        {
            ActiveSound = activeSound,
            ActiveSprite = activeSprite,
            ActiveFirstSprite = activeFirstSprite,
            StackingSprite = stackSprite,
            StackAddition = stackAttribute.Value,
            ExtraDecayTime = extraDecayTime,
            StunDuration = stunDuration
        };
        buffController.ReceiveBuff(buff, owner);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        // The stack grows with level. Example: base 25, 5 per level, level 3 gives 40 stacks.
        stackAttribute = new AttributeValue(stack + (attributeController.GetLevel() * stackPerLevel), 0);
        // Stays 0 until this runs, and 0 means the buff never stuns.
        stunDuration = attributeController.GetAttribute("frostbiteStun").Value;
    }

    /// <summary>
    /// Replaces the base stack and drops any level bonus until LoadAttributes runs again.
    /// </summary>
    public void SetStackValue(float newStack)
    {
        stack = newStack;
        stackAttribute = new AttributeValue(stack, 0);
    }
}
