/*
 * Tries nextSkill once enough moving time has built up. Every movement event, from player input or
 * from the MovementController, adds one frame's deltaTime scaled by the entity's net movement
 * speed. Reaching cooldown resets the timer and casts. Changes to mSpeed or mSlow recompute the
 * scale.
 */
using Data;
using UnityEngine;
using Utility;

public class CastAfterMovingXSeconds : MonoBehaviour
{
    [SerializeField] private float cooldown = 3f;
    [SerializeField] private Sprite buffSprite;
    [SerializeField] private BaseSkill nextSkill;
    
    private MovementController movementController;
    private AttributeController attributeController;

    /// <summary>
    /// Net speed bonus as a fraction, clamped to at least -0.95 so that moving always advances the
    /// timer.
    /// </summary>
    private float movementDelta;

    private float accumulatedTimer;

    private void Awake()
    {
        movementController = gameObject.GetComponentPlugged<MovementController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void Start()
    {
        // Computes the scale once at start, since the event only fires on later changes.
        OnAttributeChange("mSpeed");
    }

    private void OnEnable()
    {
        PlayerInputMovement.OnPlayerMoveInput += StartCasting;
        movementController.OnMove += StartCasting;
        attributeController.OnAttributeChange += OnAttributeChange;
    }

    private void OnDisable()
    {
        PlayerInputMovement.OnPlayerMoveInput -= StartCasting;
        movementController.OnMove -= StartCasting;
        attributeController.OnAttributeChange -= OnAttributeChange;
    }

    private void OnAttributeChange(string attKey)
    {
        if (attKey != "mSpeed" && attKey != "mSlow")
            return;

        // From -95% to 500%
        movementDelta = attributeController.GetAttribute("mSpeed").Mult - attributeController.GetAttribute("mSlow").Mult;
        // From -0.95 to 5
        movementDelta /= 100f;

        movementDelta = Mathf.Max(movementDelta, -0.95f);
    }

    private void StartCasting()
    {
        // For example, mSpeed 50 and mSlow 0 give a delta of 0.5, so each moving frame counts 1.5
        // times, and a cooldown of 3 is reached after 2 seconds of movement.
        accumulatedTimer += Time.deltaTime * (1 + movementDelta);

        if (accumulatedTimer < cooldown)
            return;

        // Any time past the cooldown is dropped, not carried over.
        accumulatedTimer = 0f;

        nextSkill.TrySkill(out var _);
    }
}
