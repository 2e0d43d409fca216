/*
 * Temporarily moves an entity to another team, then runs a vaccine phase before the buff removes
 * itself. Activate records the original team, switches it, and starts Countdown on the
 * BuffController, since the buff is not a MonoBehaviour. It can also attach a mask and an icon.
 * Countdown restores the team, swaps the icon and destroys the mask, waits vaccineDuration, then
 * calls RemoveBuff.
 */
using System.Collections;
using UnityEngine;

public class MoshpitBuff : BuffBase
{
    private int originalTeam;
    private int newTeam;
    /// <summary>
    /// Deadline shared by both phases of Countdown.
    /// </summary>
    private float timer;
    private float duration;
    private float vaccineDuration;
    private BuffController controller;
    private EntityController entityController;
    private BuffIcon icon;
    private Sprite vaccineSprite;
    private GameObject maskGO;
    private GameObject maskRef;
    private AudioClip audioClip;

    public MoshpitBuff(string id, EntityController entityController, int newTeam, float duration, float vaccineDuration, Sprite sprite = null, Sprite vaccineSprite = null, GameObject maskRef = null, AudioClip audioClip = null)
    {
        Id = id;
        Sprite = sprite;
        this.newTeam = newTeam;
        this.duration = duration;
        this.entityController = entityController;
        this.vaccineDuration = vaccineDuration;
        this.vaccineSprite = vaccineSprite;
        this.maskRef = maskRef;
        this.audioClip = audioClip;
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        originalTeam = entityController.Team;
        entityController.SetTeam(newTeam, false);
        buffController.StartCoroutine(Countdown());
        if (maskRef)
        {
            var transformComponent = buffController.transform;
            if (buffController.TryGetComponent<GraphicsContainer>(out var graphicsContainer))
            {
                // Prefers the body sprite's transform, so the mask follows the rendered body.
                transformComponent = graphicsContainer.BodySpriteRenderer.transform;
            }
            if (audioClip)
            {
                Audio.SoundManager.Play(audioClip, AudioVolumes.EffectVolume);
            }
            maskGO = Object.Instantiate(maskRef, transformComponent);
            maskGO.SetActive(true);
        }
        if (Sprite)
        {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite);
        }
        return true;
    }

    public override void Deactivate()
    {
        // Restores the recorded team if the buff is removed before Countdown does it.
        entityController.SetTeam(originalTeam);
    }

    /// <summary>
    /// A stacking instance is ignored, leaving the current timers and team as they are.
    /// </summary>
    public override void Stack(BuffBase newInstance)
    {
    }

    private IEnumerator Countdown()
    {
        timer = Time.time + duration;
        while (Time.time < timer)
        {
            // Blinks when less than a quarter of duration remains: with duration 10, blinking
            // starts after 7.5 s.
            if (icon && timer < Time.time + duration / 4) icon.StartBlinking();
            yield return null;
        }

        entityController.SetTeam(originalTeam);
        // icon exists here because it was requested whenever Sprite was set.
        if (Sprite)
        {
            icon.SetUp(vaccineSprite);
            icon.StopBlinking();
        }
        if (maskGO)
        {
            Object.Destroy(maskGO);
        }
        timer = Time.time + vaccineDuration;
        while (Time.time < timer)
        {
            // Also compares against duration / 4, so with the defaults of 10 and 5 the vaccine
            // icon blinks for its last 2.5 s.
            if (icon && timer < Time.time + duration / 4) icon.StartBlinking();
            yield return null;
        }
        controller.RemoveBuff(Id);
    }
}
