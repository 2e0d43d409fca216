/*
 * Serializable records of a saved hero and its items. The hero's lists start empty, while
 * SaveItemData.Attributes stays null until assigned.
 */
using System.Collections.Generic;

[System.Serializable]
public class SaveHeroData
{
    public string ID;
    public List<AttKeyValue> Attributes = new List<AttKeyValue>();
    public int Level;
    public int LoopLevel;
    public List<SaveItemData> Items = new List<SaveItemData>();
    public int Tokens;
}

[System.Serializable]
public class SaveItemData
{
    public string ID;
    public List<AttKeyValue> Attributes;
}
