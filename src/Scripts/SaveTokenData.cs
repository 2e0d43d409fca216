/// <summary>
/// Serializable record pairing a synergy name with its token quantity.
/// </summary>
[System.Serializable]
public class SaveTokenData{
    public string SynergyName;
    public int Quantity;
}
