/*
 * Holds one item definition parsed from a text asset and applies its stat effects to heroes.
 * LoadData turns each line either into a field, set through SetParm, or into an ItemAux effect. An
 * effect has an attribute key and a flat or percentage value, may be limited to heroes with given
 * tags, and is marked solo or party-wide. EquipItem, in equip or unequip mode, pushes those
 * effects to the hero's AttributeController or to ItemManager's party pool, while GetPartyStats
 * reports the party-wide ones.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ItemData : MonoBehaviour
{
    public string Name;
    public int Cost = 3;
    public string ID;
    public int Index;
    public int PriorityInCompendium = 1000;
    public List<ItemAux> itemEffects = new List<ItemAux>();
    public TextAsset DataText;
    public Sprite Sprite;
    public string Rarity;
    public bool IsConsumable;
    public bool IsBasicConsumable;
    public bool IsDecoration;
    public bool IsBasic;
    public int Variant;
    public bool Locked;
    public bool Removed;
    public bool HideInCompendium;

    public GameObject Skill;

    /// <summary>
    /// Refinement level; Start sets it from the refine attribute and replays that many refinements.
    /// </summary>
    public int Refine;

    [TextArea(2,5)] public string FlavorText;
    [TextArea(5,20)] public string DescriptionText;

    private AttributeController attributeController;
    private RefineController refineController;

    private void Awake()
    {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        refineController = gameObject.GetComponentPlugged<RefineController>();
    }

    private void Start()
    {
        // Both controllers are needed; without either one, Refine keeps its serialized value and
        // no refinement is replayed.
        if (!attributeController || !refineController) return;

        Refine = (int)attributeController.GetAttribute("refine").Value;
        for (int i = 0; i < Refine; i++)
        {
            refineController.RefineItem(true, false);
        }
    }

    /// <summary>
    /// The allowed refinement level grows with the loop: loop 0 allows 2, loop 1 allows 4.
    /// </summary>
    public int GetTotalMaxLevel(){
        return 2 + MapGlobalInfo.currentLoop * 2;
    }

    public bool IsMaxLevel()
    {
        return Refine >= GetTotalMaxLevel();
    }

    public void LoadData(string dataText)
    {
        string[] aux = dataText.Split('\n');

        for (int i = 0; i < aux.Length; i++)
        {
            // This is a description
            if (aux[i].StartsWith("description:"))
            {
                // 12 is the length of description:, so only the text after the colon is kept;
                // after the line-break conversion, the last two characters are dropped.
                string descriptionAux = aux[i].Substring(12);
                descriptionAux = descriptionAux.Replace(@"\n", "\n");
                descriptionAux = descriptionAux.Substring(0, descriptionAux.Length - 2);
                SetParm("description", descriptionAux);
                continue;
            }

            // This is the consumable attribute
            if (aux[i].StartsWith("consumable"))
            {
                SetParm("consumable", "");
                continue;
            }

            if (aux[i].StartsWith("decoration"))
            {
                SetParm("decoration", "");
                continue;
            }

            if (aux[i].StartsWith("basic"))
            {
                SetParm("basic", "");
                continue;
            }



            // Remaining lines: key:value pairs go to SetParm, while lines starting with on- or
            // holding a party token are split again on spaces and read as effects.
            string[] arrStr = aux[i].Split(':');

            ItemAux auxData = new();

            int next = 0;

            if (arrStr[next] != "party")
            {
                // A plain key:value such as cost:5 sets a field; keys that SetParm does not know
                // are ignored.
                if (arrStr.Length > 1 && !arrStr[next].StartsWith("on-"))
                {
                    SetParm(arrStr[0], arrStr[1]);
                    continue;
                }

                arrStr = aux[i].Split(' ');

                // Example: on-knight-bard: damage 10% gives a first token that becomes the
                // restrictions knight and bard, and parsing continues at damage.
                if (arrStr[next].StartsWith("on-"))
                {
                    arrStr[next] = arrStr[next].Substring(3);
                    arrStr[next] = arrStr[next].Replace(":", "");
                    auxData.Restrictions.AddRange(arrStr[next].Split('-'));
                    next++;
                }
            }

            // A party token right after any restriction marks the effect as party-wide and is
            // skipped; otherwise the effect applies to the single hero.
            if (arrStr[next] == "party")
            {
                arrStr = aux[i].Split(' ');
                auxData.Group = ItemGroupType.Party;
                next++;
            }
            else
            {
                auxData.Group = ItemGroupType.Solo;
            }

            // Needs a key and a value after the prefixes; shorter lines, such as blank ones, add
            // no effect.
            if (arrStr.Length - next >= 2)
            {
                auxData.Attribute = new AttributeKeyValue();
                auxData.Attribute.Key = arrStr[next];
                auxData.Attribute.Value = SetAttribute(arrStr[next + 1]);

                itemEffects.Add(auxData);
            }
        }
    }

    public string GetRarity(){
        return Rarity;
    }

    /// <summary>
    /// A value containing % is stored as Mult, anything else as Flat: 10% gives Mult 10, and 5
    /// gives Flat 5. Invariant culture keeps the decimal point a dot whatever the system locale,
    /// and a non-numeric value throws.
    /// </summary>
    private AttributeValue SetAttribute(string value)
    {
        AttributeValue result = new AttributeValue(0, 0);
        if (value.Contains("%"))
        {
            float mult = float.Parse(value.Replace("%", ""), CultureInfo.InvariantCulture);
            result.Mult = mult;
        }
        else
        {
            float flat = float.Parse(value, CultureInfo.InvariantCulture);
            result.Flat = flat;
        }

        return result;
    }

    /// <summary>
    /// Effects whose restrictions do not match the hero's tags are skipped. Solo effects go to the
    /// hero's AttributeController and party effects to ItemManager; unequip removes the same stored
    /// values, so equip and unequip must see the same tags to stay balanced.
    /// </summary>
    public void EquipItem(EntityController hero, bool unequip = false)
    {
        foreach (var item in itemEffects)
        {
            if (!ValidateRestrictions(item, hero.Tags)) continue;

            if (item.Group == ItemGroupType.Solo)
            {
                AttributeController attributeController = hero.GetComponent<AttributeController>();
                if (unequip)
                {
                    attributeController.RemoveAttributeValue(item.Attribute.Key, item.Attribute.Value);
                    continue;
                }

                attributeController.AddAttributeValue(item.Attribute.Key, item.Attribute.Value);
            }
            else
            {
                if (unequip)
                {
                    ItemManager.Instance.RemovePartyAttributeItem(item.Attribute.Key, item.Attribute.Value);
                    continue;
                }

                ItemManager.Instance.RegisterPartyAttributeItem(item.Attribute.Key, item.Attribute.Value);
            }
        }

        // A consumable is used up by equipping; Unity destroys its GameObject at the end of the
        // frame.
        if (IsConsumable)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Lists only the party-wide effects this hero qualifies for.
    /// </summary>
    public List<AttKeyValue> GetPartyStats(EntityController hero)
    {
        List<AttKeyValue> result = new List<AttKeyValue>();
        foreach (var item in itemEffects)
        {
            if (!ValidateRestrictions(item, hero.Tags)) continue;

            if (item.Group == ItemGroupType.Solo) continue;

            result.Add(new AttKeyValue { Key = item.Attribute.Key, Value = item.Attribute.Value });
        }

        return result;
    }

    public GameObject GetSkill()
    {
        // Points the skill's ItemMeta back at this item before returning the skill object, which
        // may be null.
        if (Skill && Skill.TryGetComponent<ItemMeta>(out var meta))
        {
            meta.ItemData = this;
        }
        return Skill;
    }
    
    /// <summary>
    /// No restrictions means the effect applies to every hero; otherwise one matching tag is
    /// enough.
    /// </summary>
    private bool ValidateRestrictions(ItemAux item, List<string> tags)
    {
        if (item.Restrictions.IsEmpty()) return true;

        foreach (var restriction in item.Restrictions)
        {
            if (tags.Contains(restriction)) return true;
        }

        return false;
    }

    /// <summary>
    /// Text fields are trimmed, numbers are parsed directly, and the flag cases ignore value;
    /// unknown types fall through unchanged.
    /// </summary>
    private void SetParm(string type, string value)
    {
        switch (type)
        {
            case "name":
                Name = value.Trim();
                break;
            case "rarity":
                Rarity = value.Trim();
                break;
            case "cost":
                Cost = int.Parse(value);
                break;
            case "description":
                DescriptionText = value.Trim();
                break;
            case "flavor":
                FlavorText = value.Trim();
                break;
            case "locked":
                Locked = bool.Parse(value);
                break;
            case "consumable":
                IsConsumable = true;
                break;
            case "decoration":
                IsDecoration = true;
                break;
            case "basic":
                IsBasic = true;
                break;
            case "compendiumPriority":
                PriorityInCompendium = int.Parse(value);
                break;
        }
    }

    [ContextMenu("LoadItem")]
    private void LoadItem()
    {
        // Editor menu action: it resets the parsed fields and reloads from DataText, taking ID and
        // the sprite path Items/Image/ plus the asset's name. Cost resets to 0, so text without a
        // cost line leaves 0.
        Name = "";
        Cost = 0;
        Rarity = "";
        IsConsumable = false;
        IsDecoration = false;
        IsBasic = false;
        FlavorText = "";
        DescriptionText = "";
        Locked = false;
        itemEffects = new List<ItemAux>();
        PriorityInCompendium = 1000;

        ID = DataText.name;
        Sprite = (Sprite)Resources.Load("Items/Image/" + DataText.name, typeof(Sprite));

        LoadData(DataText.text);
    }

    public int GetSellValue()
    {
        // Half the cost rounded up: cost 3 sells for 2, and cost 0 for 0.
        return Mathf.CeilToInt(Cost/2f);
    }

    [ContextMenu("Set Party Att")]
    private void SetPartyAttDebug()
    {
        // Editor menu action that registers every party effect with ItemManager, ignoring
        // restrictions.
        foreach (var item in itemEffects)
        {
            if (item.Group == ItemGroupType.Party)
            {
                ItemManager.Instance.RegisterPartyAttributeItem(item.Attribute.Key, item.Attribute.Value);
            }
        }
    }
}

/// <summary>
/// One parsed effect: whether it is solo or party-wide, its attribute and value, and the hero tags
/// it is limited to, which are empty for all heroes.
/// </summary>
[System.Serializable]
public class ItemAux
{
    public ItemGroupType Group;
    public AttributeKeyValue Attribute;
    public List<string> Restrictions = new();
}

[System.Serializable]
public class AttributeKeyValue
{
    public string Key;
    public AttributeValue Value = new();
    
    public override string ToString()
    {
        // Prints as key: (value), using the value's own ToString.
        return string.Format("{0}: ({1})",Key, Value);
    }
}
