/// <summary>
/// A heal whose amount can be scaled by a float multiplier.
/// </summary>
public interface IHeal
{
    void MultiplyHeal(float modifier);
}
