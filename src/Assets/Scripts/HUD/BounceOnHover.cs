/*
 * Bounces a UI element up to growFactor times its start scale when hovered or selected, and back
 * down when left, with an optional hover sound. Pointer enter and exit also set and clear the
 * event system's selection, so mouse and navigation selection share one state. Disable stops
 * tweens and mutes the pointer handlers only; OnSelect and OnDeselect still animate.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class BounceOnHover
    : MonoBehaviour,
        ISelectHandler,
        IDeselectHandler,
        IPointerEnterHandler,
        IPointerExitHandler
{
    [SerializeField]
    private float growFactor = 1.2f;

    [SerializeField]
    private AudioClip hoverSound;

    private float commonScale;
    private float largeScale;
    private bool disabled;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (disabled)
        {
            return;
        }
        // Assigning selectedObject hands selection to this object through the event system.
        eventData.selectedObject = gameObject;
        Activate();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (disabled)
        {
            return;
        }
        eventData.selectedObject = null;
        Deactivate();
    }

    private void Start()
    {
        // The base scale is read from the x axis alone, and the tweens apply it uniformly to all
        // axes.
        commonScale = transform.localScale.x;
        largeScale = commonScale * growFactor;
    }

    private void OnDestroy()
    {
        if (transform)
        {
            transform.DOKill();
        }
    }

    public void Disable()
    {
        transform.DOKill();
        disabled = true;
    }

    public void OnSelect(BaseEventData eventData)
    {
        Activate();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        Deactivate();
    }

    private void Activate()
    {
        transform.DOKill();
        // Each tween starts from the current scale, so an interrupted bounce continues smoothly.
        // SetUpdate(true) uses unscaled time, so it still runs while the game is paused.
        transform
            .DOScale(largeScale, 1f)
            .From(transform.localScale.x, true)
            .SetEase(Ease.OutBounce)
            .SetUpdate(true);

        if (hoverSound)
        {
            Audio.SoundManager.Play(hoverSound, AudioVolumes.ShopVolume);
        }
    }

    private void Deactivate()
    {
        // Deselect can arrive during teardown, so this guards against a destroyed transform.
        if (!transform)
        {
            return;
        }
        transform.DOKill();
        transform
            .DOScale(commonScale, 1f)
            .From(transform.localScale.x, true)
            .SetEase(Ease.OutBounce)
            .SetUpdate(true);
    }
}
