/*
 * Turns a target into a fragile boulder that copies the target's current body sprite, facing and
 * size, plays sounds and raises an event. A single scene instance holds the boulder prefab and the
 * effects, and the static methods reach them through Instance, so they need that instance to
 * exist. PlaySoundStart and EffectsComplete are separate entry points for the start and the end of
 * the petrify sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MedusaPetrifyManager : MonoBehaviour
{
    [SerializeField] private CyclopsBoulderController newBoulder;

    [SerializeField] private List<EffectBase> petrifyCompleteEffects = new List<EffectBase>();
    [SerializeField] private EffectBase petrifySoundStart, petrifySoundExecute;

    public static MedusaPetrifyManager Instance;
    public static Action<Health> OnPetrifyTarget;

    private void Awake()
    {
        // A second manager destroys itself, so the first instance keeps serving the static calls.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        // The manager becomes a root object.
        transform.SetParent(null);
    }

    public static void PetrifyTarget(Health targetHealth)
    {
        // A target without a GraphicsContainer gets no boulder, no sound and no event.
        if (!targetHealth.TryGetComponent(out GraphicsContainer graphics)) return;

        Sprite targetSprite = graphics.BodySpriteRenderer.sprite;

        var newBoulder = Instantiate(Instance.newBoulder, targetHealth.transform.position, Quaternion.identity, null);
        var newScale = newBoulder.transform.localScale;
        // The x scale is set to the looking side and then the whole vector is scaled by the
        // target's x scale: prefab scale (1,1,1), side -1 and target scale 2 give (-2,2,2).
        newScale.x = graphics.GetLookingSide();
        newScale *= graphics.transform.localScale.x;
        newBoulder.transform.localScale = newScale;
        newBoulder.SpriteRenderer.sprite = targetSprite;
        newBoulder.IsFragile = true;
        newBoulder.gameObject.SetActive(true);

        Instance.petrifySoundExecute.Activate(null, null);

        // Listeners get the petrified target's Health only after the boulder is spawned and
        // activated.
        OnPetrifyTarget?.Invoke(targetHealth);
    }

    public static void PlaySoundStart()
    {
        Instance.petrifySoundStart.Activate(null, null);
    }

    public static void EffectsComplete(EntityController targetEntity, EntityController ownerEntity)
    {
        Instance.petrifyCompleteEffects.ForEach(x =>
        {
            x.Activate(targetEntity, ownerEntity);
        });
    }
}
