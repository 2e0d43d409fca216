/// <summary>
/// Asset folder paths for buff images and sound effects, and the numbers for the two team layers.
/// </summary>
public static class Constants
{
    public const string assetImages_forBuffs = "Assets/Images/Buffs";
    public const string assetAudio_forSFX = "Assets/Audio/SFX";

    public enum Layer
    {
        Team1 = 1,
        Team2 = 2
    }
}
