using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// thresholded attribute bonus with optional extra bonuses for other attributes
/// </summary>
[System.Serializable]
public class AttributeBonusInfo : ThresholdObject
{
    public AttributeValue Bonus = new AttributeValue();
    /// <summary>
    /// Each entry names another attribute key and the value paired with it.
    /// </summary>
    public List<AttributeBonusInfoAux> ExtraBonuses = new List<AttributeBonusInfoAux>();
}
[System.Serializable] public class AttributeBonusInfoAux
{
    public string AttributeType;
    public AttributeValue Value = new AttributeValue();
}
