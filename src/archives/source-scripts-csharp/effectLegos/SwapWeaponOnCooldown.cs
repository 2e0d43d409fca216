/*
 * Shows a hand sprite in place of the weapon while cooldownLego is in cooldown, and restores the
 * weapon when the cooldown resets. It works through the GraphicsContainer when no renderer is
 * assigned, or directly on weaponSpriteRenderer otherwise.
 */
using System.Collections;
using UnityEngine;

public class SwapWeaponOnCooldown : MonoBehaviour {

    [SerializeField] CooldownLegoSkill cooldownLego;
    [SerializeField] SpriteRenderer weaponSpriteRenderer;
    [SerializeField] Sprite handSprite;

    Sprite savedSprite;

    bool setFlag;

    GraphicsContainer graphicsContainer;

    void Awake() {

        // With a renderer assigned, graphicsContainer stays null, which sends both handlers down
        // the renderer path.
        if(weaponSpriteRenderer) return;

        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();

    }
    IEnumerator Start()
    {
        // The sprite is saved one frame after Start begins, and setFlag is raised only then, so
        // cooldown events before that are ignored.
        yield return null;
        if(weaponSpriteRenderer)
            savedSprite = weaponSpriteRenderer.sprite;

        setFlag = true;

    }
    void OnEnable()
    {
        // cooldownLego must be assigned. Subscriptions follow the enable state, so a disabled
        // object ignores cooldown changes.
        cooldownLego.OnCooldownEnter += OnEnterCooldown;
        cooldownLego.OnCooldownReset += OnLeaveCooldown;
    }

    void OnDisable()
    {
        cooldownLego.OnCooldownEnter -= OnEnterCooldown;
        cooldownLego.OnCooldownReset -= OnLeaveCooldown;
    }

    void OnEnterCooldown(float cooldown) {

        if (!setFlag) return;
        
        if(graphicsContainer)
            graphicsContainer.SetWeaponSprite(handSprite);
        else
            weaponSpriteRenderer.sprite = handSprite;
    }

    void OnLeaveCooldown() {
     		
        if (!setFlag) return;

        if (graphicsContainer)
        graphicsContainer.RestoreWeaponSprite();
        else
            weaponSpriteRenderer.sprite = savedSprite;
    }
}
