/*
 * Darkens or restores the underwater scene in one call. Fade tweens the listed sprites to black or
 * white, stops or restarts each coral's aura, fades both UI canvas groups out or in, and switches
 * the bubble particles' start colour between transparent black and white. A static Instance lets
 * other code reach it, and the two context-menu methods run a 2-second fade either way from the
 * Inspector.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class KrakenBlackoutMap : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem bubbles = null;
    [SerializeField]
    private AuraEmitter[] corals = null;
    [SerializeField]
    private CanvasGroup ui;
    [SerializeField]
    private CanvasGroup combatUI;
    [SerializeField]
    private List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    /// <summary>
    /// Set in Awake, so it holds whichever instance woke last and is null before any has woken.
    /// </summary>
    public static KrakenBlackoutMap Instance = null;
    void Awake() {
        Instance = this;
    }
    /// <summary>
    /// A true mode blacks out (sprites black, auras stopped, UI alpha 0); a false mode restores
    /// white sprites, running auras and alpha 1.
    /// </summary>
    public void Fade(float duration, bool mode) {
        foreach(var item in spriteRenderers) {
            DOTweenModuleSprite.DOColor(item, mode ? Color.black : Color.white, duration);
        }

        foreach(var item in corals) {
            if(mode) {
                item.StopAura();
            }
            else {
                item.StartAura();
            }

            // Each coral's OxygenDispenser is hidden in both modes, so restoring the scene does
            // not bring dispensers back.
            item.GetComponent<OxygenDispenser>().Hide();
        }

        DOTweenModuleUI.DOFade(ui, mode ? 0f : 1f, duration);
        DOTweenModuleUI.DOFade(combatUI, mode ? 0f : 1f, duration);

        var mainParticle = bubbles.main;

        // Changing startColor colours only particles emitted afterwards, so bubbles already alive
        // keep their colour.
        mainParticle.startColor = new ParticleSystem.MinMaxGradient(mode ? new Color(0,0,0,0) : Color.white);
    }

    [ContextMenu("FadeCorals")]
    public void DestroyCoralReef() {
        Fade(2f, true);
    }

    [ContextMenu("DeFadeCorals")]
    public void CoralReef() {
        Fade(2f, false);
    }
}
