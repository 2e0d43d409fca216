/*
 * Each try raises power by 5 up to maxPower, updates the casting bar, enlarges the entity and its
 * movement mass, and raises the hp and ad multipliers. Step sizes come from the owner's "ap" in
 * Awake and are spread over 20 steps, which matches the default 100 power in steps of 5. Reaching
 * maxPower turns the bar green and enables extra skill objects. For entities whose original team
 * is 1, it also reports the mutation and zone values as an achievement combination. Once full,
 * further tries do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class KrasisGrowSkill : BaseSkill
{
    [SerializeField] private int maxPower = 100;
    [SerializeField] private float sizeMaxStart = 1.0f;
    [SerializeField] private float sizeCap = 1.5f;
    [SerializeField] private float sizeScalePerAP = 0.05f;
    [SerializeField] private float percentageScalePerAP = 10f;
    [SerializeField] private float scaleAtMax = 100;
    [SerializeField] private List<GameObject> maxPowerSkills = new();
    [SerializeField] private Sprite buffSprite;

    /// <summary>
    /// If the entity has no owner, this default is used as-is, because SetScaler returns early.
    /// </summary>
    private float sizeIncrement = .5f;
    private float sizeBase;

    private int currentPower = 0;

    private EntityController entityController;
    private AttributeController attributeController;
    private MovementController movementController;
    private BuffController buffController;
    private CastingBar castingBar;

    private void Awake()
    {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        movementController = gameObject.GetComponentPlugged<MovementController>();
        buffController = gameObject.GetComponentPlugged<BuffController>();
        castingBar = gameObject.GetComponentPlugged<CastingBar>();

        // The x scale is taken as the starting size, and growth adds equally to x and y.
        sizeBase = entityController.transform.localScale.x;
        SetScaler();
    }

    protected override void Start()
    {
        base.Start();
        castingBar.SetValue(0);
        
    }

    public override bool TrySkill(out float cooldown)
    {
        cooldown = 0;

        if (currentPower >= maxPower)
        {
            return false;
        }

        currentPower += 5;
        // The float cast avoids integer division, which would show 0 until full.
        castingBar.SetValue((float) currentPower / maxPower);

        if (currentPower >= maxPower)
        {
            castingBar.SetColor(Color.green);
            maxPowerSkills.ForEach(x => x.SetActive(true));
            if (entityController.OriginalTeam == 1)
            {
                // Joins the two values as text, so 2 and 3 give "23".
                var mutationType = attributeController.GetAttribute("KrasisMutation").Value + "";
                mutationType += attributeController.GetAttribute("KrasisMutationZone").Value;
                AchievementManager.Instance?.KaijuCombinations(mutationType);
            }
        }

        // Size and power also grow on the try that reaches max, so a full entity has had all 20
        // increments under the default values.
        IncreaseSize();
        IncreasePower();

        return true;
    }

    private void SetScaler()
    {
        var owner = entityController.GetOwner();

        if (!owner)
        {
            return;
        }

        var growAttribute = owner.GetComponent<AttributeController>().GetAttribute("ap").Value;

        // With ap 4: 1.0 + 4 × 0.05 = 1.2, under the 1.5 cap. From a base scale of 1, each step
        // adds (1.2 - 1) / 20 = 0.01, reaching 1.2 after 20 steps. A base above the target gives
        // negative steps.
        var target = sizeMaxStart + (growAttribute * sizeScalePerAP);
        target = Mathf.Min(target, sizeCap);
        sizeIncrement = (target - sizeBase) / 20f;
        
        // With ap 4, this adds 40, for a total of 140.
        scaleAtMax += growAttribute * percentageScalePerAP;
    }

    private void IncreaseSize()
    {
        entityController.transform.localScale += new Vector3(sizeIncrement, sizeIncrement);
        movementController.OriginalMass += sizeIncrement;
        movementController.UpdateSpeed();
    }

    private void IncreasePower()
    {
        List<string> scaleList = new(){"hp", "ad"};

        foreach (var key in scaleList)
        {
            var val = attributeController.GetAttribute(key);
            // Each try adds scaleAtMax / 20, so Mult rises by the full scaleAtMax over 20 tries,
            // e.g. 140.
            val.Mult += scaleAtMax / 20;
            attributeController.SetAttribute(key, val);
        }
    }
}
