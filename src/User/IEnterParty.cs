/// <summary>
/// Declares one method, EnterParty, whose isLoad flag defaults to false.
/// </summary>
public interface IEnterParty
{
    void EnterParty(bool isLoad = false);
}
