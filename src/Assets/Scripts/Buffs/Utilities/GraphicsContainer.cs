/*
 * Drives an entity's sprite visuals: rank stars and weapon, facing direction, damage flashes,
 * tints, fades and temporary weapon swaps. Awake collects every renderer into allRenderers, with
 * originalColors kept index-aligned so ResetColor can restore them. Colour changes run through
 * DOTween and always reapply globalAlpha, so a fade set by SetAlpha survives later flashes and
 * tints. Health change events trigger Flash only while the component is enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BRAVETOR.Tweens;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class GraphicsContainer : MonoBehaviour
{
    [SerializeField] private Transform graphics;
    [SerializeField] private List<SpriteRenderer> auxiliaryRenderers = new List<SpriteRenderer>();
    [SerializeField] private RectTransform uiContainer;
    [SerializeField] private Image rankRenderer;
    [SerializeField] private Sprite[] rankStars;
    [SerializeField] private Sprite[] rankWeapons;
    [SerializeField] private Animator movementAnimator;
    [SerializeField] private TweenFloaty attackAnimator;

    public Color MainColor;
    public SpriteRenderer handSpriteRenderer;
    public SpriteRenderer BodySpriteRenderer;
    public SpriteRenderer WeaponSpriteRenderer;
    public Vector3 OriginalSize { get; set; } = Vector3.one;
    public Action<Color> OnNewMainColor;
    public bool CanLookAtTarget = true;
    
    private List<SpriteRenderer> allRenderers = new List<SpriteRenderer>();
    private List<Color> originalColors = new List<Color>();
    private AttributeController attributeController;
    private Health health;
    private bool stareFlag;
    private Coroutine lookAtCoroutine;
    private Vector3 bodyOriginalScale;
    private float globalAlpha = 1;
    private float baseAlpha = 1;
    private Sprite originalWeaponSprite;
    private bool weaponSwapLock;
    private Coroutine weaponSwapRoutine;

    private void Awake()
    {
        if (BodySpriteRenderer)
        {
            allRenderers.Add(BodySpriteRenderer);
            // The body's starting alpha becomes the alpha that every later tint keeps.
            globalAlpha = BodySpriteRenderer.color.a;
            baseAlpha = globalAlpha;
            bodyOriginalScale = BodySpriteRenderer.transform.localScale;
        }
        if(WeaponSpriteRenderer)
            allRenderers.Add(WeaponSpriteRenderer);
        
        if (handSpriteRenderer)
        {
            // The hand is painted MainColor before the colours are saved, so ResetColor restores
            // MainColor to it.
            handSpriteRenderer.color = MainColor;
            allRenderers.Add(handSpriteRenderer);
        }
        
        //add remaining outside renderers to list (equipped item, etc)
        allRenderers.AddRange(auxiliaryRenderers.FindAll(r => r != null));

        //save all original colors
        foreach (SpriteRenderer spriteRenderer in allRenderers)
        {
            // Each renderer here is non-null, so an entry is always added and index i in both
            // lists matches.
            if (spriteRenderer)
                originalColors.Add(spriteRenderer.color);
        }

        //save scale
        OriginalSize = transform.localScale;
    }

    private void Start()
    {
        attributeController = GetComponent<AttributeController>();
        // The original weapon sprite is read after SetLevel, so the rank weapon becomes the sprite
        // that RestoreWeaponSprite goes back to.
        SetLevel(attributeController.GetLevel());
        if(WeaponSpriteRenderer)
            originalWeaponSprite = WeaponSpriteRenderer.sprite;
    }

    public void SetOriginalWeaponSprite(Sprite newWeapon)
    {
        if(!WeaponSpriteRenderer)
            return;
        WeaponSpriteRenderer.sprite = newWeapon;
        originalWeaponSprite = newWeapon;
    }

    private void OnEnable()
    {
        //update damage sprite accordingly
        health = GetComponent<Health>();
        if (health)
            health.OnChangedEvent += Flash;
    }

    private void OnDisable()
    {
        //update damage sprite accordingly
        if(health)
            health.OnChangedEvent -= Flash;
    }

    private void OnDestroy()
    {
        BodySpriteRenderer.DOKill();
        handSpriteRenderer.DOKill();
        if (WeaponSpriteRenderer)
        {
            WeaponSpriteRenderer.DOKill();
            WeaponSpriteRenderer.transform.DOKill();
        }
    }

    public void SetLevel(int level)
    {
        if (level < 0)
            return;
        
        // Without rank weapons, the rank stars are left untouched as well.
        if (rankWeapons.Length == 0)
            return;
        rankRenderer.enabled = true;
        // Levels past the last sprite use the last one. Example: level 7 with 5 stars uses index
        // 4.
        rankRenderer.sprite = rankStars[Mathf.Min(level, rankStars.Length - 1)];
        if (WeaponSpriteRenderer)
        {
            Sprite use = rankWeapons[Mathf.Min(level, rankWeapons.Length - 1)];
                WeaponSpriteRenderer.sprite = use;
        }
    }

    public void AttackAnimation()
    {
        //animate just the weapon for now
        if(!WeaponSpriteRenderer)
            return;
        // The weapon pops to 1.75 times its size and bounces back to unit scale over 0.3 seconds.
        WeaponSpriteRenderer.transform.DOScale(Vector3.one, .3f).From(Vector3.one * 1.75f).SetEase(Ease.OutBounce);
    }

    public void QuiverAnimation()
    {
        var body = BodySpriteRenderer.transform;
        // Killing the running tween first makes repeated calls restart from the stored scale
        // instead of a scale caught mid-bounce.
        body.DOKill();
        body.DOScale(bodyOriginalScale, .3f).From(bodyOriginalScale * 1.75f).SetEase(Ease.OutBounce);
    }

    /// <summary>
    /// While a swap is locked, further swaps are ignored unless forceUnlock is set. A positive
    /// duration schedules a forced restore and replaces any pending one.
    /// </summary>
    public void SetWeaponSprite(Sprite newWeaponSprite, bool lockWeapon = false, bool forceUnlock = false, float duration = -1)
    {
        if(!WeaponSpriteRenderer || (weaponSwapLock && !forceUnlock))
            return;
        weaponSwapLock = lockWeapon;

        if (duration > 0)
        {
            if(weaponSwapRoutine != null)
                StopCoroutine(weaponSwapRoutine);
            weaponSwapRoutine = StartCoroutine(ClockWeaponSprite(duration));
        }
        WeaponSpriteRenderer.sprite = newWeaponSprite;
    }

    IEnumerator ClockWeaponSprite(float duration)
    {
        yield return new WaitForSeconds(duration);
        // The reference is cleared before restoring so RestoreWeaponSprite doesn't stop the
        // coroutine that is running it.
        weaponSwapRoutine = null;
        RestoreWeaponSprite(true);
    }

    public void RestoreWeaponSprite(bool forceUnlock = false)
    {
        if(!WeaponSpriteRenderer || (weaponSwapLock && !forceUnlock))
            return;
        if(weaponSwapRoutine != null)
            StopCoroutine(weaponSwapRoutine);
        weaponSwapLock = false;
        WeaponSpriteRenderer.sprite = originalWeaponSprite;
    }

    public float GetLookingSide()
    {
        // A positive x scale means the graphics face right, as LookAt sets it for targets to the
        // right.
        return graphics.localScale.x;
    }
    
    /// <summary>
    /// A forced look ignores CanLookAtTarget and cancels any ongoing stare.
    /// </summary>
    public void LookAt(Vector3 lookPoint, bool force = false)
    {
        if(!force && !CanLookAtTarget)
            return;
        if(force && lookAtCoroutine != null)
            StopCoroutine(lookAtCoroutine);

        var direction = transform.position.DirectionTo(lookPoint);

        var localScale = graphics.localScale;
        // Only the sign of the x scale flips, so the sprite's size is kept.
        localScale.x = direction.x >= 0 ? Mathf.Abs(localScale.x) : -Mathf.Abs(localScale.x);
        graphics.localScale = localScale;
    }

    /// <summary>
    /// Follows the target every frame for the given duration, replacing any earlier stare.
    /// </summary>
    public void LookAt(Transform lookTarget, float duration = 2)
    {
        if (!lookTarget || !CanLookAtTarget)
            return;
        
        if(lookAtCoroutine != null)
            StopCoroutine(lookAtCoroutine);
        lookAtCoroutine = StartCoroutine(StareAt(lookTarget, duration));
    }

    public void SetAlpha(float alpha, float duration = 2)
    {
        globalAlpha = alpha;
        // Passing true completes running tweens before the fade starts, so they can't override the
        // new alpha.
        BodySpriteRenderer.DOKill(true);
        handSpriteRenderer.DOKill(true);
        WeaponSpriteRenderer?.DOKill(true);
        BodySpriteRenderer.DOFade(alpha, duration);
        handSpriteRenderer.DOFade(alpha, duration);
        WeaponSpriteRenderer?.DOFade(alpha, duration);
    }

    /// <summary>
    /// Positive damage flashes red. Negative values, such as heals, flash green.
    /// </summary>
    public void Flash(float damage)
    {
        Color color = damage >= 0 ? Color.red : Color.green;
        Flash(color);
    }

    public void Flash(Color preferredColor)
    {
        // Completing the previous flash first means the colour read below is the settled colour
        // and not a mid-flash tint.
        BodySpriteRenderer.DOKill(true);
        handSpriteRenderer.DOKill(true);
            
        var color = BodySpriteRenderer.color;
        color.a = globalAlpha;
        // The renderer jumps to the flash colour and eases back to its own colour at globalAlpha
        // over 0.3 seconds.
        BodySpriteRenderer.DOColor(color, .3f).From(preferredColor).SetEase(Ease.InOutQuint);
        color = handSpriteRenderer.color;
        color.a = globalAlpha;
        handSpriteRenderer.DOColor(color, .3f).From(preferredColor).SetEase(Ease.InOutQuint);
        foreach (SpriteRenderer spriteRenderer in auxiliaryRenderers)
        {
            spriteRenderer.DOKill(true);
            color = spriteRenderer.color;
            color.a = globalAlpha;
            spriteRenderer.DOColor(color, .3f).From(preferredColor).SetEase(Ease.InOutQuint);
        }
    }

    public void SetColor(Color newColor)
    {
        for (int i = 0; i < allRenderers.Count; i++)
        {
            allRenderers[i].DOKill(true);
            // The alpha is overwritten with globalAlpha, so the tint doesn't undo a fade.
            newColor.a = globalAlpha;
            allRenderers[i].color = newColor;
        }
    }

    public void ResetColor()
    {
        for (int i = 0; i < allRenderers.Count; i++)
        {
            allRenderers[i].DOKill(true);
            // This relies on originalColors being index-aligned with allRenderers, as set up in
            // Awake.
            Color color = originalColors[i];
            color.a = globalAlpha;
            allRenderers[i].color = color;
        }
    }

    IEnumerator StareAt(Transform lookTarget, float duration)
    {
        float stopTime = Time.time + duration;
        while (stopTime > Time.time)
        {
            if (!lookTarget)
                yield break;
            // This call is not forced, so StopMovement also halts an ongoing stare.
            LookAt(lookTarget.position);
            yield return null;
        }
    }

    /// <summary>
    /// Freezes the movement animation and blocks unforced facing changes until StartMovement is
    /// called.
    /// </summary>
    public void StopMovement()
    {
        CanLookAtTarget = false;
        if(movementAnimator)
            movementAnimator.speed = 0;
    }

    public void StartMovement()
    {
        CanLookAtTarget = true;
        if(movementAnimator)
            movementAnimator.speed = 1;
    }

    public void StopAttack()
    {
        if(attackAnimator)
            attackAnimator.Pause();
    }

    public void StartAttack()
    {
        if(attackAnimator)
            attackAnimator.Play();
    }

    public Sprite[] GetRankWeapons()
    {
        return rankWeapons;
    }

    public void ChangeMainColor(Color newColor)
    {
        MainColor = newColor;
        // Listeners are notified even when there is no hand renderer to repaint.
        OnNewMainColor?.Invoke(MainColor);
        if (!handSpriteRenderer)
            return;
        // Any running hand tween is stopped so a flash can't overwrite the new colour.
        handSpriteRenderer.DOKill();
        handSpriteRenderer.color = MainColor;
    }

    public Transform GetGraphicsContainer()
    {
        return graphics;
    }

    public RectTransform GetUIContainer()
    {
        return uiContainer;
    }
}
