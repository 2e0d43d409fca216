/// <summary>
/// Lets a caller scale an implementer's radius by a factor.
/// </summary>
public interface IRadius
{
    void MultiplyRadius(float modifier);
}
