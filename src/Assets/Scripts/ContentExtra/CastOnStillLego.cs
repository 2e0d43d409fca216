using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

// creates a lego, upon completion, the skill specified is activated
// requires cooldown lego skill
// basically a modified cast still lego
public class CastOnStillLego : MonoBehaviour
{
	[SerializeField] private CooldownLegoSkill cooldownLego;
	[SerializeField] private float duration = 2f;
	[SerializeField] private bool scalesWithHaste = true;
	[SerializeField] private bool useCastingBar = true;
	// next skill to use when finished casting
	[SerializeField] private BaseSkill nextSkill;

	// sfx
	[Range(0, 1)]
	[SerializeField] private float sfxVolume = 1f;
	[SerializeField] private AudioClip startStillSFX;

	public System.Action OnActivated;

	// references
	private CastingBar castingBar;
	private MovementController movementController;
	private Coroutine castingRoutineRef;
	private AttributeController attributeController;
	private EntityController entityController;
	private BuffController buffController;
	private GenericAttributeBuff slowRef;

	// state
	private bool canCast = true;
	private bool frameMoved;
	private float showDelayPct = 0.2f;
	private AttributeValue hasteValue = new AttributeValue();
	private bool soundCooldown = true;


	private void Awake()
	{
		// controllers
		entityController = gameObject.GetComponentPlugged<EntityController>();
		castingBar = gameObject.GetComponentPlugged<CastingBar>();
		movementController = gameObject.GetComponentPlugged<MovementController>();
		attributeController = gameObject.GetComponentPlugged<AttributeController>();
		buffController = gameObject.GetComponentPlugged<BuffController>();
	}

	private void OnEnable()
	{
		// subscribe to being still
		if (entityController.Team == 1)
		{
			// player input 
			PlayerInputMovement.OnPlayerMoveInput += StartCasting;
			// movement from other sources (stuns/dashes)
			movementController.OnMove += StartCasting;
		}

		// subscribe to skill activated
		if (cooldownLego)
		{
			// A cooldown reset starts the next cast, so casting resumes as soon as the skill is
			// ready.
			cooldownLego.OnCooldownReset += StartCasting;
		}

	}

	private void OnDisable()
	{
		// Removes the haste subscription made in Start.
		if(scalesWithHaste) attributeController.OnAttributeChange -= HasteChanges;

		// unsubscribe from control events
		if (entityController.Team == 1)
		{
			// unsubscribe from being still
			PlayerInputMovement.OnPlayerMoveInput -= StartCasting;
			movementController.OnMove -= StartCasting;
		}

		// unsubscribe from skill activated
		if (cooldownLego)
		{
			cooldownLego.OnCooldownReset -= StartCasting;
		}
	}

    private void OnDestroy()
    {
		if(useCastingBar) castingBar.SetValue(0);

		RemoveSlow();
    }

    private IEnumerator Start()
	{
		// Waits one frame so other components have finished their setup before "cdr" is read and
		// the first cast starts.
		yield return null;

		// scaling with haste
		if (scalesWithHaste)
		{
			hasteValue = attributeController.GetAttribute("cdr");
			attributeController.OnAttributeChange += HasteChanges;
		}

		// start initial casting
		StartCasting();
	}

	private void StartCasting()
	{
		// After Disable, movement and cooldown resets are ignored until Enable.
		if (!canCast) return;

		// on cooldown
		if (cooldownLego && !cooldownLego.OffCooldown) return;

		// reset
		if (castingRoutineRef != null) StopCoroutine(castingRoutineRef);

		// A slow left by an interrupted cast is dropped at once.
		RemoveSlow();
		// Lets the start sound play once more for this cast.
		soundCooldown = true;

		// start visual casting, return to 0
		if (useCastingBar) castingBar.SetValue(0);

		// start delay routine
		castingRoutineRef = StartCoroutine(CastingDelay());
    }

	private IEnumerator CastingDelay()
	{	
		// start delay timer
		float timer = duration;
		while(timer > 0)
		{
			yield return null;

			// count down
			timer -= Time.deltaTime * ((100 + hasteValue.Mult) / 100);
			// Elapsed fraction of the cast. Timer 1.5 of duration 2 gives 0.25. On the last frame
			// the timer can drop below 0, so this can pass 1.
			float value = -1 * ((timer - duration) / (duration));

			// only show after show threshold
			if (value > showDelayPct)
			{
				if (useCastingBar) castingBar.SetValue(value);

				// sfx
				if(startStillSFX && soundCooldown)
                {
					Audio.SoundManager.Play(startStillSFX, sfxVolume * AudioVolumes.EffectVolume, false);
					soundCooldown = false;
                }

				// add slow
				AddSlow();
			}
		}

		// return back
		if (useCastingBar) castingBar.SetValue(0);

		// trigger effect
		nextSkill?.TrySkill(out _);

		// on cooldown now
		cooldownLego?.EnterCooldown();
		// Order: fire the skill, enter cooldown, notify, then drop the slow.
		OnActivated?.Invoke();

		// delete slow
		RemoveSlow();
	}

	private void HasteChanges(string attName)
	{
		if (attName != "cdr") return;

		// save reference
		hasteValue = attributeController.GetAttribute("cdr");
	}

	/// <summary>
	/// Stops any cast in progress and blocks StartCasting until Enable.
	/// </summary>
	public void Disable()
	{
		// return to 0
		if (castingRoutineRef != null) StopCoroutine(castingRoutineRef);
		canCast = false;
		if(useCastingBar) castingBar.SetValue(0);
	}

	public void Enable()
	{
		if (castingRoutineRef != null) StopCoroutine(castingRoutineRef);
		canCast = true;
		if (useCastingBar) castingBar.SetValue(0);
		// Starts a cast directly, without StartCasting's cooldown check.
		castingRoutineRef = StartCoroutine(CastingDelay());
	}
	public bool IsEnabled()
	{
		return canCast;
	}

	private void RemoveSlow()
    {
		if (slowRef == null) return;

		// The Id must match the one used in AddSlow.
		buffController.RemoveBuff("CastOnStillSlow");
		slowRef = null;
    }

	private void AddSlow()
    {
		if (slowRef != null) return;

		slowRef = new GenericAttributeBuff
		{
			Id = "CastOnStillSlow",
            AttributeKey = "mSlow",
            AttributeValue = new AttributeValue(0, 10),
            Duration = -1,
		};
		buffController.ReceiveBuff(slowRef, entityController);
	}

}
