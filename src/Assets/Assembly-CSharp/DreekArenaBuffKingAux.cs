/*
 * Buff that tracks which part of the arena its carrier stands on and grants a matching stat aura
 * to nearby units. A per-frame FloorChecker maps position to a deity index, and ChangeDeity
 * reports each change and calls UpdateAura. UpdateAura clears old aura buffs, swaps the buff icon
 * and starts RefreshAura, which reapplies a GenericAttributeBuff every 0.25 s. UpdateScore
 * rewrites the red and blue AttributeValue objects that those buffs carry. UpdateScore and
 * UpdateAura use the controller and icon set in Activate, so Activate must run first.
 */
using DG.Tweening;
using System.Collections;

using UnityEngine;

public class DreekArenaBuffKingAux : BuffBase
{
    /// <summary>
    /// 0 is the center (blank icon, no aura), 1 the left side (red) and 2 the right side (blue). It
    /// starts at 0, so a first center reading changes nothing.
    /// </summary>
    public int CurrentDeity;

    public Sprite BlankSprite;
    public Sprite RedSprite;
    public Sprite BlueSprite;

    public System.Action<int> OnChangeDeity;

    /// <summary>
    /// Set in the constructor, so it points at the most recently constructed instance.
    /// </summary>
    public static DreekArenaBuffKingAux Instance;

    /// <summary>
    /// These objects are what RefreshAura hands to each aura buff; UpdateScore changes their Flat
    /// values.
    /// </summary>
    public AttributeValue redAttValue = new AttributeValue();
    public AttributeValue blueAttValue = new AttributeValue();

    /// <summary>
    /// Radius around center inside which the carrier counts as standing on the neutral floor.
    /// </summary>
    private readonly float centerDistance = 3f;

    private readonly string RedBuffId = "DreekStr";
    private readonly string BlueBuffId = "DreekInt";

    private Transform entityTransform;

    private BuffIcon icon;

    private Coroutine auraRef;
    private BuffController controller;
    private Coroutine floorCoroutine;

    private Vector2 center = new Vector2(0, 0.1f);

    public DreekArenaBuffKingAux()
    {
        Id = "DreekBuffKing";

        Instance = this;
    }
    
    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        entityTransform = buffController.transform;
        icon = controller.RequestBuffIcon(Id);

        // The blank icon matches the initial CurrentDeity of 0.
        icon.SetUp(this.BlankSprite);

        floorCoroutine = controller.StartCoroutine(FloorChecker());
        // Sets the base values for an even score; with CurrentDeity still 0, the UpdateAura inside
        // only sets the blank icon.
        UpdateScore(0);

        return true;
    }

    /// <summary>
    /// Stops both coroutines and strips the red and blue buffs from units in range, so no aura
    /// outlives this buff.
    /// </summary>
    public override void Deactivate()
    {
        if (floorCoroutine != null) { controller.StopCoroutine(floorCoroutine); }

        ClearBuffs();

        if (auraRef != null)
        {
            controller.StopCoroutine(auraRef);
        }
    }

    public override void Stack(BuffBase newInstance)
    {
    }

    private IEnumerator FloorChecker()
    {
        while (true)
        {
            // Yields first, so the first check happens one frame after Activate.
            yield return null;

            if (Vector2.Distance(entityTransform.position, center) <= centerDistance)
            {
                ChangeDeity(0);
            }
            else
            {
                // Outside the circle, the sign of x picks the side: (-4, 0) is more than 3 from
                // center with x < 0, giving 1; (4, 0) gives 2.
                ChangeDeity(entityTransform.position.x < 0 ? 1 : 2);
            }
        }
    }

    /// <summary>
    /// Only real changes pass: listeners receive the new index, the running aura stops and
    /// UpdateAura rebuilds it for the new side.
    /// </summary>
    private void ChangeDeity(int newEntity)
    {
        if (CurrentDeity == newEntity)
        {
            return;
        }

        CurrentDeity = newEntity;

        OnChangeDeity?.Invoke(CurrentDeity);

        if (auraRef != null)
        {
            controller.StopCoroutine(auraRef);
        }

        UpdateAura();
    }

    public void UpdateScore(float scoreDiff)
    {
        int baseAmount = 3;

        // Example: scoreDiff 5 gives ceil(2.5 - 1) = 2, so red 3 - 2 = 1 and blue 3 + 2 = 5;
        // scoreDiff -3 gives ceil(0.5) = 1, so red 4 and blue 2; a scoreDiff of 0, 1 or 2 clamps
        // to 0, leaving both at 3.
        float clampedInc = Mathf.Clamp(Mathf.Ceil(Mathf.Abs(scoreDiff) / 2f - 1f), 0f, 2f);
        float redDiff = baseAmount + (scoreDiff > 0 ? -clampedInc : clampedInc);
        float blueDiff = baseAmount + (scoreDiff < 0 ? -clampedInc : clampedInc);

        // Scales with the loop count: on loop 0 the factor is 1, and on loop 2 it is 3, so an even
        // score gives 9 and 9.
        var loop = 1 + MapGlobalInfo.currentLoop;

        redDiff *= loop;
        blueDiff *= loop;

        var originalValue = redAttValue.Flat;

        redAttValue.Flat = redDiff;
        blueAttValue.Flat = blueDiff;

        // The score displays are told only when red's Flat moves; going from a diff of 0 to a diff
        // of 1 keeps red at 3, so nothing is sent.
        if(originalValue != redAttValue.Flat)
        {
            DreekGodScore.Instance.RedSpeechStats((int)redAttValue.Value);
            DreekGodScore.Instance.BlueSpeechStats((int)blueAttValue.Value);
        }

        // Rebuilds the aura; the first reapplication comes 0.25 s later because RefreshAura waits
        // before each pass.
        UpdateAura();
    }

    public void UpdateAura()
    {
        ClearBuffs();

        if (auraRef != null)
        {
            controller.StopCoroutine(auraRef);
        }

        switch (CurrentDeity)
        {
            // Any index outside 0–2 leaves the icon as it was and starts no aura.
            default:
                break;

            case 0:
                icon.SetUp(BlankSprite);

                break;
            case 1:
                icon.SetUp(RedSprite);

                // Red grants attribute key "ad" and blue grants "ap", each tied to its own buff
                // id.
                auraRef = controller.StartCoroutine(RefreshAura(RedBuffId, "ad", redAttValue));
                break;
            case 2:

                icon.SetUp(BlueSprite);

                auraRef = controller.StartCoroutine(RefreshAura(BlueBuffId, "ap", blueAttValue));
            break;
        }
    }

    /// <summary>
    /// Removes both aura buff ids from each unit with a BuffController within 30 units. Does
    /// nothing before Activate has set entityTransform, or when nobody is found.
    /// </summary>
    private void ClearBuffs()
    {
        if (entityTransform == null)
        {
            return;
        }

        var found = TargetSelectionHelper.GetAllUnitsInRadius(entityTransform.position, 30, out var list, 1, true, true);

        if (!found)
        {
            return;
        }

        foreach (var unit in list)
        {
            if (unit.TryGetComponent<BuffController>(out var buffController))
            {
                buffController.RemoveBuff(RedBuffId);
                buffController.RemoveBuff(BlueBuffId);
            }
        }
    }

    /// <summary>
    /// Runs until stopped by StopCoroutine; each pass gives every unit in a 30-unit radius a new
    /// GenericAttributeBuff with the given id, key and value.
    /// </summary>
    private IEnumerator RefreshAura(string buffId, string attributeKey, AttributeValue attributeValue)
    {
        while (true)
        {
            yield return new WaitForSeconds(0.25f);

            var found = TargetSelectionHelper.GetAllUnitsInRadius(entityTransform.position, 30, out var list, 1, true, true);

            if (!found)
            {
                continue;
            }

            foreach (var entity in list)
            {
                if(entity.TryGetComponent<BuffController>(out var buffController))
                {
                    // Sent with no owner; the AttributeValue is the field object that UpdateScore
                    // edits.
                    buffController.ReceiveBuff(new GenericAttributeBuff()
                    {
                        Id = buffId,
                        AttributeKey = attributeKey,
                        AttributeValue = attributeValue,
                    },
                    null);
                }
            }
        }
    }
}
