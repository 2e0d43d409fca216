/*
 * Drives a trap's look and removal. It tints the trap above level 1, switches to the set-up sprite
 * with a sound after one second, and destroys the trap object whenever the linked skill reports
 * activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapActivation : MonoBehaviour
{
    [SerializeField] private BaseSkill skillTrigger;
	[SerializeField] private GameObject trapObject;

	[SerializeField] private Sprite setUpImage;
	[SerializeField] private SpriteRenderer trapImage;
	[SerializeField] private Color lvl3Color;


	[Range(0, 1)]
	[SerializeField] private float sfxVolume = 1f;
	[SerializeField] private AudioClip sfx;
	
	// refs
	private AttributeController attributeController;

    #region Monobehaviour
	private void Awake()
	{
		attributeController = gameObject.GetComponentPlugged<AttributeController>();
	}

	private IEnumerator Start()
	{
		// Any level above 1 applies the tint.
		if(attributeController.GetLevel() > 1)
        {
			trapImage.color = lvl3Color;
		}

		// activate trap image
		yield return new WaitForSeconds(1f);

		trapImage.sprite = setUpImage;

		// sfx
		if(sfx)
        {
			Audio.SoundManager.Play(sfx, sfxVolume * AudioVolumes.EffectVolume, false);
        }
	}

    private void OnEnable()
    {
		// Subscribing on enable and unsubscribing on disable means a disabled trap ignores the
		// skill.
		skillTrigger.OnSkillActivated += DestroyTrap;
    }

	private void OnDisable()
	{
		skillTrigger.OnSkillActivated -= DestroyTrap;
	}

	#endregion
	private void DestroyTrap()
    {
		Destroy(trapObject);
    }
}
