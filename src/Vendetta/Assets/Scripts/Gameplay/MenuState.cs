/// <summary>
/// Names a closed state and three menu views: main, achievements and compendiumItems.
/// </summary>
public enum MenuState
{
    closed,
    main,
    achievements,
    compendiumItems
}
