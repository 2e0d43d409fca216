/// <summary>
/// Something that can be handed an EffectBase to take on.
/// </summary>
public interface IEffect
{
    void ReceiveEffect(EffectBase newEffect);
}
