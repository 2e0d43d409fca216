/// <summary>
/// Item grouping, Solo or Party, numbered zero and one.
/// </summary>
public enum ItemGroupType
{
    Solo,
    Party
}
