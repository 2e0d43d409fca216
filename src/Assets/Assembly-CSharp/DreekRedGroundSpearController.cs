/*
 * Ground spear that triggers only once. Activate marks its boulder as grabbed, makes the spear and
 * lightning sprites fully opaque, starts FadeAndDie and the flashing tween, and fires the next
 * skill. The boulder's grab callback swaps the spear sprite for the fake renderer's sprite.
 */
using UnityEngine;

public class DreekRedGroundSpearController : MonoBehaviour
{
    [SerializeField] CyclopsBoulderController boulderController;
    [SerializeField] SpriteRenderer spearRenderer;
    [SerializeField] SpriteRenderer fakeRenderer;
    [SerializeField] SpriteRenderer lightningColor;
    [SerializeField] FlashingTween flashingTween;
    [SerializeField] BaseSkill nextSkill;

    FadeAndDie fadeAndDie;

    bool singleTrigger;

    private void Awake()
    {
        fadeAndDie = gameObject.GetComponentPlugged<FadeAndDie>();
        boulderController.onGrab += () => spearRenderer.sprite = fakeRenderer.sprite;
    }

    public void Activate()
    {
        // Later calls return at once, so repeated lightning hits fire nextSkill only once.
        if (singleTrigger) return;
        singleTrigger = true;

        boulderController.IsGrabbed = true;

        var color = spearRenderer.color;
        color.a = 1f;

        spearRenderer.color = color;

        color = lightningColor.color;
        color.a = 1f;

        lightningColor.color = color;

        fadeAndDie.Activate(1.5f, 2);
        // Enabling the FlashingTween lets its Start coroutine begin the flashing, if it has not
        // started before.
        flashingTween.enabled = true;

        nextSkill.TrySkill(out _);
    }
}
