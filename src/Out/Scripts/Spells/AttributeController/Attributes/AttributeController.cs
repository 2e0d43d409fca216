/*
 * Stores named stats as AttributeValue pairs of a flat amount and a percent bonus, keyed by the
 * strings in AttributeConstants. A controller can be linked to an owner. In normal mode, reads and
 * the level are forwarded to the owner, and the owner's change events are relayed through this
 * controller's own event. A snapshot controller instead copies the owner's values once and then
 * drops the link. AddAttributeValue, RemoveAttributeValue and SetAttribute raise
 * OnAttributeChange; the bulk copy, clone and save-loading methods replace or fill the dictionary
 * without raising it. Cooldowns combine a base time with summed scale attributes and the boss flag
 * set in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using System.Dynamic;
/// <summary>
/// this controlls the stats of the controlled character. 
/// handles levels, stats inherited from an owner and cooldown calculation.
/// </summary>
public class AttributeController : MonoBehaviour
{
    /// <summary>
    /// When set, the owner's values are copied in during setup and the owner reference is cleared,
    /// so later owner changes no longer reach this controller.
    /// </summary>
    [SerializeField] private bool isSnapshot;
    /// <summary>
    /// In normal mode these are the starting stats. In snapshot mode only the keys are used, as the
    /// list of owner attributes to copy, and an empty list copies every owner attribute.
    /// </summary>
    [SerializeField] protected List<AttKeyValue> startingKeyValues = new List<AttKeyValue>();

    public Dictionary<string, AttributeValue> attributeValues = new Dictionary<string, AttributeValue>();
    /// <summary>
    /// While non-null, GetAttribute and GetLevel answer from this owner instead of the local
    /// dictionary and level.
    /// </summary>
    public AttributeController ownerAttributeController = null;

    public int level = 0;
    public bool Initialized = false;

    public event Action<string> OnAttributeChange = null;
    private bool isBoss;

    private void Awake()
    {
        // Runs before the starting values are added, so a snapshot copies from the owner first. A
        // snapshot then returns early, leaving isBoss false and Initialized false.
        SetUpOwner();
        if (isSnapshot) { return; }

        foreach (var pair in startingKeyValues)
        {
            AddAttributeValue(pair.Key, pair.Value); 
        }

        var entityController = gameObject.GetComponentPlugged<EntityController>();
        // Cached once here and passed to CooldownHelper by every CalculateCooldown call.
        isBoss = entityController && entityController.IsOfTag("boss");

        Initialized = true;
    }
    public virtual List<AttKeyValue> GetStartingKeyValues() => startingKeyValues;
    /// <summary>
    /// Unsubscribes from the old owner before switching and subscribes to the new one afterwards,
    /// guarded by isActiveAndEnabled in the same way as OnEnable and OnDisable, so the relay is
    /// registered once. For a snapshot, SetUpOwner copies from the new owner and clears the
    /// reference, so no subscription is made.
    /// </summary>
    public void SetNewOwner(AttributeController newOwner)
    {
        if (isActiveAndEnabled && ownerAttributeController)
            ownerAttributeController.OnAttributeChange -= TriggerAttributeChange;
        ownerAttributeController = newOwner;
        SetUpOwner();
        if (isActiveAndEnabled && ownerAttributeController)
            ownerAttributeController.OnAttributeChange += TriggerAttributeChange;
    }
    /// <summary>
    /// The owner's level is taken in both modes; only a snapshot continues. It copies either all of
    /// the owner's dictionary or the listed keys via GetAttribute, which itself follows the owner's
    /// own owner chain.
    /// </summary>
    private void SetUpOwner()
    {
        if (!ownerAttributeController) { return; }

        SetLevel(ownerAttributeController.GetLevel());

        if (!isSnapshot) { return; }

        if (startingKeyValues.IsEmpty())
        {
            AddFullAttributes(ownerAttributeController);
        }
        else
        {
            foreach (var pair in startingKeyValues)
            {
                var v = ownerAttributeController.GetAttribute(pair.Key);
                AddAttributeValue(pair.Key, v);
            }
        }

        // From here on this controller reads its copied values. Awake runs before OnEnable, so a
        // snapshot has no owner left to subscribe to.
        ownerAttributeController = null;
    }
    private void OnEnable()
    {
        if (ownerAttributeController)
            ownerAttributeController.OnAttributeChange += TriggerAttributeChange;
    }
    private void OnDisable()
    {
        if (ownerAttributeController)
            ownerAttributeController.OnAttributeChange -= TriggerAttributeChange; 
    }
    /// <summary>
    /// Follows the owner chain, so the local level field is ignored while an owner is linked.
    /// </summary>
    public int GetLevel()
    {
        if (!ownerAttributeController) { return level; }
        return ownerAttributeController.GetLevel();
    }
    /// <summary>
    /// Raises this level to the source's level if it is lower and never lowers it. It then adds the
    /// source's own dictionary entries; the source's owner is not consulted.
    /// </summary>
    public void AddFullAttributes(AttributeController originalController, float scale = 1f)
    {
        if (GetLevel() < originalController.GetLevel())
        {
            SetLevel(originalController.GetLevel());
        }

        var attKeyValues = originalController.attributeValues.Select(x => new AttKeyValue(x.Key, x.Value));

        AddFullAttributes(attKeyValues, scale);
    }
    public void AddFullAttributes(IEnumerable<AttKeyValue> attributes, float scale =1f)
    {
        foreach (var keyValue in attributes)
        {
            // Multiplying builds a new AttributeValue, so entries here never share objects with
            // the source. Example: a source entry of (10, 20) with scale 0.5 adds (5, 10) to an
            // existing (2, 0), giving (7, 10). No change event is raised and Flat is not rounded.
            if (!attributeValues.TryAdd(keyValue.Key, keyValue.Value * scale))
            {
                attributeValues[keyValue.Key] += keyValue.Value * scale;
            }
        }
    }
    public void CloneAttributes(AttributeController originalController, float scale = 1f)
    {
        CloneAttributes(originalController.attributeValues, originalController.GetLevel(), scale);
    }
    /// <summary>
    /// Replaces the whole dictionary rather than merging, and sets the level to the given value
    /// even if it is lower. With scale 1 the new dictionary holds the same AttributeValue objects
    /// as the source. Any other scale multiplies both Flat and Mult into new objects. No change
    /// event is raised.
    /// </summary>
    public void CloneAttributes(Dictionary<string, AttributeValue> copyDict, int level = 0, float scale = 1)
    {
        var clonedDict = copyDict.ToDictionary(entry => entry.Key, entry => entry.Value);

        if (scale != 1)
        {
            // Keys are copied to a list first because assigning to a dictionary entry while
            // enumerating its Keys would invalidate the enumerator.
            var keys = new List<string>(clonedDict.Keys);
            foreach (var key in keys)
            {
                clonedDict[key] = clonedDict[key] * scale;
            }
        }
        attributeValues = clonedDict;
        SetLevel(level);
    }
    public virtual Dictionary<string, AttributeValue> GetAttributeValues() => attributeValues;
    public void AddAttributeValue(string attributeKey, AttributeValue value)
    {
        if (attributeValues.TryGetValue(attributeKey, out var val))
        {
            // The + operator creates a new object, so an existing entry is replaced rather than
            // mutated, and Flat and Mult add component-wise.
            attributeValues[attributeKey] += value;
        }
        else
        {
            attributeValues.Add(attributeKey, value);
        }

        //be careful to not introduce float error to these values:
        attributeValues[attributeKey].Flat = Mathf.Round(attributeValues[attributeKey].Flat * 100)/100;

        // Subscribers, including controllers relaying through an owner link, receive the key after
        // Flat has been snapped to two decimals above; for example, 1.236 becomes 1.24.
        OnAttributeChange?.Invoke(attributeKey);
    }
    public void RemoveAttributeValue(string attributeKey, AttributeValue value)
    {
        // A missing key is ignored and raises no event. Otherwise the value is subtracted
        // component-wise, so removing exactly what was added restores the earlier Flat and Mult.
        // An entry that reaches zero stays in the dictionary.
        if (attributeValues.TryGetValue(attributeKey, out var val))
        {
            attributeValues[attributeKey] -= value;
            OnAttributeChange?.Invoke(attributeKey);
        }
    }
    public virtual AttributeValue GetAttribute(string attributeKey)
    {
        // Delegates wholesale to the owner, ignoring any local values.
        if (ownerAttributeController) { return ownerAttributeController.GetAttribute(attributeKey); }

        AttributeValue att;
        if (!attributeValues.TryGetValue(attributeKey, out att))
        {
            att = new AttributeValue();
        }
        // Returns a copy, so callers can modify the result without touching stored values. A
        // missing key gives (0, 0), whose Value is 0.
        return new AttributeValue(att);
    }
    /// <summary>
    /// Overwrites the stored value of the attribute
    /// </summary>
    /// <param name="attributeKey"></param>
    /// <param name="value"></param>
    public void SetAttribute(string attributeKey, AttributeValue value)
    {
        // Stores the passed object itself, so later changes to that object show here, and skips
        // the two-decimal rounding.
        attributeValues[attributeKey] = value;
        OnAttributeChange?.Invoke(attributeKey);
    }
    public void SetLevel(int newLevel)
    {
        level = newLevel;
    }

    private float cdSlowCap = 0.5f;
    public float CalculateCooldown(float value)
    {
        return CalculateCooldown(value, new List<string>() { AttributeConstants.Cooldown });
    }
    public float CalculateCooldown(AttributeValue baseCooldown)
    {
        return CalculateCooldown(baseCooldown.Value);
    }
    /// <summary>
    /// Sums the listed attributes component-wise, then hands the total to CooldownHelper. Example:
    /// cdr at (0, 20) plus another key at (0, 10) gives a multiplier of (0, 30). Reads go through
    /// GetAttribute, so a linked owner's values are used.
    /// </summary>
    public float CalculateCooldown(float value, List<string> scales)
    {
        var mult = new AttributeValue();
        foreach (var scale in scales)
        {
            mult += GetAttribute(scale);
        }

        return CooldownHelper.CalculateCooldown(value, mult, isBoss);
    }
    public float CalculateCooldown(AttributeValue baseCooldown, List<string> scales)
    {
        return CalculateCooldown(baseCooldown.Value, scales);
    }
    private void TriggerAttributeChange(string attribute)
    {
        OnAttributeChange?.Invoke(attribute);
    }   
    /// <summary>
    /// Clears first, so null leaves the controller with no attributes. Entries go through
    /// Dictionary.Add, so a duplicate key throws ArgumentException. The level is untouched and no
    /// change events are raised.
    /// </summary>
    public void LoadSavableData(List<AttKeyValue> saveData)
    {
        attributeValues.Clear();
        if (saveData == null) { return; }
        foreach (var item in saveData)
        {
            attributeValues.Add(item.Key, item.Value);
        }
    }
    /// <summary>
    /// The returned pairs hold the same AttributeValue objects as the dictionary, not copies.
    /// </summary>
    public List<AttKeyValue> GetSavableData()
    {
        var savedValues = new List<AttKeyValue>();
        foreach (var item in attributeValues)
        {
            savedValues.Add(new AttKeyValue { Key = item.Key, Value =item.Value });
        }
        return savedValues;
    }
    [ContextMenu("Add 1 debug stat")]
    void AddDebug()
    {
        AddAttributeValue("debug", new AttributeValue(1, 0));
    }
    [ContextMenu("PrintStats")]
    public void PrintStats()
    {
        // Printed 1-based; the stored level starts at 0.
        print("Level: " + (1 + level));
        foreach (var item in attributeValues)
        {
            print(string.Format("{0}: {1}", item.Key, item.Value));
        }
        if (ownerAttributeController)
        {
            print("Owner:");
            ownerAttributeController.PrintStats();
        }
    }
}
/// <summary>
/// Serializable key and value pair used for inspector starting stats and for save data, since Unity
/// does not serialize dictionaries.
/// </summary>
[Serializable]
public class AttKeyValue
{
    public string Key;
    public AttributeValue Value;

    public AttKeyValue()
    {
    }
    public AttKeyValue(string Key, AttributeValue Value)
    {
        this.Key = Key;
        this.Value = Value;
    }
}
/// <summary>
/// String keys for attributeValues. Cooldown is the default scale in CalculateCooldown, and
/// Duration is added onto effect durations.
/// </summary>
public class AttributeConstants
{
    public const string AttackDamage = "ad";
    public const string MagicDamage = "ap";
    public const string Damage = "dmg";

    public const string Cooldown = "cdr";
    public const string NoCooldown = "nocdr";

    public const string MovementSpeed = "mSpeed";
    public const string MovementSlow = "mSlow";
    public const string Duration = "duration";

    public const string HealPower = "heal";
    public const string HealReduction = "healReduction";

    public const string ProjectileSize = "pSize";
    public const string ProjectileSpeed = "pSpeed";
    public const string Radius = "radius";

    public const string Armor = "armor";

    public const string MaxHealth = "hp";

    //damage types

    public const string RangeMelee = "melee";
    public const string RangeLong = "long";
    public const string RangeMedium = "medium";
    public const string RangeShort = "short";

    /// <summary>
    /// CC
    /// </summary>
    public const string Cold = "cold";
    public const string ColdActive = "coldActive";

    public const string Block = "block";
    public const string Barkskin = "barkskin";

    /// <summary>
    /// Damage over time, does not multiply with all instances
    /// </summary>
    public const string Bleed = "bleed";

    /// <summary>
    /// healing
    /// </summary>
    public const string PocketCleric = "pocketCleric";
    
    /// <summary>
    /// movement control
    /// </summary>
    public const string Root = "root";
    public const string Haste = "haste";
    public const string FixedCooldown = "fixedcdr";
    public const string HasteSlow = "hasteSlow";

    /// <summary>
    /// temporary no action
    /// </summary>
    public const string Stun = "stun";

    /// <summary>
    /// distributed damage over time
    /// </summary>
    public const string Burn = "burn";

    /// <summary>
    /// currency.
    /// </summary>
    public const string Gold = "gold";
}
/// <summary>
/// Holds a flat amount and a percentage bonus. Value is Flat * (100 + Mult) / 100, so (10, 50)
/// gives 15 and a Mult of -100 gives 0. All arithmetic operators create new instances.
/// </summary>
[System.Serializable]
public class AttributeValue
{
    public float Flat;
    public float Mult;
    public float Value
    {
        get
        {
            return Flat * ((100 + this.Mult) / 100);
        }
    }

    /// <summary>
    /// Percentages combine additively: (10, 50) + (0, 50) is (10, 100), with Value 20, not 10 * 1.5
    /// * 1.5 = 22.5.
    /// </summary>
    public static AttributeValue operator +(AttributeValue a, AttributeValue b) => new AttributeValue(a.Flat + b.Flat, a.Mult + b.Mult);
    /// <summary>
    /// Adds a plain number to the flat part and returns the resulting Value: 4 + (1, 50) gives (5,
    /// 50), which is 7.5.
    /// </summary>
    public static float operator +(float a, AttributeValue b) => (new AttributeValue(a) + b).Value;
            
    public static AttributeValue operator -(AttributeValue a, AttributeValue b) => new AttributeValue(a.Flat - b.Flat, a.Mult - b.Mult);
    /// <summary>
    /// Scales Flat and Mult together, so Value does not scale linearly: (10, 50) * 0.5 is (5, 25),
    /// with Value 6.25 rather than 7.5.
    /// </summary>
    public static AttributeValue operator *(AttributeValue a, float b) => new AttributeValue(a.Flat * b, a.Mult * b);
    public static AttributeValue operator /(AttributeValue a, float b) => new AttributeValue(a.Flat / b, a.Mult / b);


    public AttributeValue()
    {
        this.Flat = 0;
        this.Mult = 0;
    }
    public AttributeValue(float flat = 0, float mult = 0)
    {
        this.Flat = flat;
        this.Mult = mult;
    }
    /// <summary>
    /// Copy constructor; GetAttribute returns stored values through it.
    /// </summary>
    public AttributeValue(AttributeValue baseAttribute)
    {
        Flat = baseAttribute.Flat;
        Mult = baseAttribute.Mult;
    }
    public override string ToString()
    {
        return $"{Value} ({Flat} * {Mult})";
    }
}
