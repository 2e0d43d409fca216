/*
 * Every sixth physics step, sets the speed effect's bonus Mult to the next value in a ten-entry
 * table and tries nextSkill. Start places an EmptyBuff icon on the entity.
 */
using Data;
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class BluePinwheelVariantSpeed : MonoBehaviour
{
    [SerializeField] GenericAttributeEffect genericAttributeSpeed;
    [SerializeField] Sprite iconSpeed;
    [SerializeField] BaseSkill nextSkill;


    BuffController buffController;
    EmptyBuff buffRef;
    /// <summary>
    /// Ramps 60, 45, 30, 15, then six zero steps. Zeros are never written, so Mult keeps 15 until
    /// the table wraps back to 60.
    /// </summary>
    List<float> variationSpeeds = new() { 60, 45, 30, 15, 0, 0, 0, 0, 0, 0 };
    private int currentIndex = 0;
    /// <summary>
    /// At 6 ticks per step, the full table takes 60 FixedUpdate ticks to go round.
    /// </summary>
    private int frameDelay = 6;
    private int currentFrame = 0;

    private void Awake()
    {
        buffController = gameObject.GetComponentPlugged<BuffController>();
    }

    private void Start()
    {
        buffRef = new EmptyBuff("BluePinwheel", iconSpeed);
        buffController.ReceiveBuff(buffRef, null);
    }

    void FixedUpdate()
    {
        currentFrame++;
        if(currentFrame < frameDelay)
            return;

        currentFrame = 0;
        var currentSpeed = variationSpeeds[currentIndex];

        if (currentSpeed > 0f)
        {
            genericAttributeSpeed.BonusValue.Mult = currentSpeed;
        }
        currentIndex++;
        currentIndex %= variationSpeeds.Count;

        // Tried on every step, whatever the speed value was.
        nextSkill.TrySkill(out var _);
    }
}
