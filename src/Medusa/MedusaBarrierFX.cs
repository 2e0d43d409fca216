/*
 * Flashes the barrier sprite each time the casting bar is shown. If the shield has charge left,
 * the sprite fades from opaque to clear over delay seconds; if not, it turns clear at once. The
 * ManaShield buff is looked up only once in Awake, so it must already be on the casting bar's
 * object at that point.
 */
using DG.Tweening;
using UnityEngine;

public class MedusaBarrierFX : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private float delay = 2f;

    private CastingBar castingBar;
    private MedusaManaShieldBuff shieldBuff;

    void Awake()
    {
        castingBar = gameObject.GetComponentPlugged<CastingBar>();
        // The return value is ignored, so shieldBuff is null when no ManaShield buff is present.
        castingBar.GetComponent<BuffController>().TryGetBuff("ManaShield", out var buff);
        this.shieldBuff = buff as MedusaManaShieldBuff;
    }

    private void OnEnable()
    {
        castingBar.OnShow += Show;
    }

    private void OnDisable()
    {
        castingBar.OnShow -= Show;
    }

    void Start()
    {
        Show();
    }

    private void Show()
    {
        if (!shieldBuff.HasCharge)
        {
            // DOKill cancels any fade still running so two tweens don't fight over the sprite's
            // alpha.
            spriteRenderer.DOKill();
            spriteRenderer.DOFade(0, 0);
        }
        else
        {
            spriteRenderer.DOKill();
            spriteRenderer.DOFade(0, delay).From(1);
        }
    }
}
