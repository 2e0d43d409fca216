/*
 * Buff that adds a fixed attribute amount per stack. Activate applies the first stack, and Stack
 * adds more up to MaxStacks and can restart the duration timer. When Duration is positive, Timer
 * blinks the icon near expiry, optionally sheds stacks one at a time, then asks the controller to
 * remove the buff. accumulated records everything applied so Deactivate removes that total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;

public class StackingAttributeBuff : BuffBase
{
	public AttributeValue ValueStack = new AttributeValue(0f, 5f);

	/// <summary>
	/// Any value below 1 lets Stack add without limit.
	/// </summary>
	public int MaxStacks = -1;

	public float Duration = -1f;

	/// <summary>
	/// Negative removes the whole buff when the timer ends; zero or more sheds one stack per that
	/// many seconds first.
	/// </summary>
	public float StackLossDelay = -1f;

	public bool RefreshTimer = true;

	public string AttributeKey;

	public Action OnStacksMax;

	public Action OnStacksGain;

	/// <summary>
	/// Starts at 1 because Activate applies the first stack.
	/// </summary>
	private int currentStacks = 1;

	private BuffController controller;

	private AttributeController attributeController;

	private BuffIcon icon;

	private float timer;

	private Coroutine timerCoroutine;

	/// <summary>
	/// Running total added to the attribute, so removal matches what was applied.
	/// </summary>
	private AttributeValue accumulated = new AttributeValue();

	public override bool Activate(BuffController buffController, EntityController owner)
	{
		if (AttributeKey == "mSpeed" || AttributeKey == "mSlow")
		{
			if (ValueStack.Flat < 0f || ValueStack.Mult < 0f)
			{
				Debug.Log("DEPRECATED VALUE. DON'T USE NEGATIVES! AT " + buffController.gameObject.name + " - " + Id);
			}
		}
		controller = buffController;
		attributeController = buffController.GetComponent<AttributeController>();
		attributeController.AddAttributeValue(AttributeKey, ValueStack);
		accumulated += ValueStack;
		if (Sprite)
		{
			icon = buffController.RequestBuffIcon(Id);
			icon.SetUp(Sprite, true);
			// The counter is shown only when more than one stack is possible.
			if (MaxStacks == -1 || MaxStacks > 1)
			{
				icon.SetCounter(1, true);
			}
		}
		if (Duration > 0f)
		{
			timerCoroutine = controller.StartCoroutine(Timer());
		}
		return true;
	}

	public override void Deactivate()
	{
		attributeController.RemoveAttributeValue(AttributeKey, accumulated);
	}

	public override void Stack(BuffBase newInstance)
	{
		if (RefreshTimer && Duration > 0f)
		{
			timer = Time.time + Duration;
			// Restarting the timer relies on Timer stopping the previous coroutine, still held in
			// timerCoroutine until this assignment.
			timerCoroutine = controller.StartCoroutine(Timer());
			if (icon)
			{
				icon.StopBlinking();
			}
		}
		// Gains a stack when unlimited or below the cap; at the cap, only the timer refresh above
		// happens.
		if (MaxStacks < 1 || MaxStacks > currentStacks)
		{
			currentStacks++;
			// OnStacksMax fires only on the stack that reaches the cap exactly; every other gain
			// fires OnStacksGain.
			if (MaxStacks == currentStacks)
			{
				OnStacksMax?.Invoke();
			}
			else
			{
				OnStacksGain?.Invoke();
			}
			StackingAttributeBuff stackingAttributeBuff = newInstance as StackingAttributeBuff;
			// The added amount comes from the incoming instance, while stack loss in Timer
			// subtracts this instance's ValueStack.
			accumulated += stackingAttributeBuff.ValueStack;
			attributeController.AddAttributeValue(AttributeKey, stackingAttributeBuff.ValueStack);
			if (icon && (MaxStacks == -1 || MaxStacks > 1))
			{
				icon.SetCounter(currentStacks, true);
			}
		}
	}

	private IEnumerator Timer()
	{
		// StartCoroutine runs this body before the new handle is assigned, so timerCoroutine still
		// refers to the old timer here.
		if (timerCoroutine != null)
		{
			controller.StopCoroutine(timerCoroutine);
		}
		timer = Time.time + Duration;
		// Blinking begins in the last quarter, polled every 0.2 s: with Duration 8, it starts once
		// about 2.2 s remain.
		float blinkStart = Duration / 4f;
		while (timer > Time.time)
		{
			yield return new WaitForSeconds(0.2f);
			if (icon && timer < Time.time + blinkStart + 0.2f)
			{
				icon.StartBlinking();
			}
		}
		if (StackLossDelay >= 0f)
		{
			// Sheds one stack per StackLossDelay until none are left, then removes the buff.
			while (currentStacks > 0)
			{
				yield return new WaitForSeconds(StackLossDelay);
				currentStacks--;
				accumulated -= ValueStack;
				attributeController.RemoveAttributeValue(AttributeKey, ValueStack);
				if (icon && (MaxStacks == -1 || MaxStacks > 1))
				{
					icon.SetCounter(currentStacks, true);
				}
			}
		}
		controller.RemoveBuff(Id);
	}
}
