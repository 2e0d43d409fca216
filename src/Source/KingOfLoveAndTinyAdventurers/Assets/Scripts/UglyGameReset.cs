/*
 * Sets up the end-of-run screen on Start: it rebuilds the possible map nodes, clears map progress
 * and decides whether the unlock animation plays. When a CombatManager is present, it shows either
 * the victory title with a sound or the loss text. It also fills the hero portraits from the last
 * party and shows the boss fight time.
 */
using System.Collections.Generic;
using Audio;
using BRAVETOR.Levels;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UglyGameReset : MonoBehaviour
{
    [SerializeField] private AudioClip winSFX;
    [SerializeField] private GameObject unlockAnimation;
    [SerializeField] private GameObject unlockAnimationText;
    [SerializeField] private TMP_Text title;
    [SerializeField] private GameObject loseText;
    [SerializeField] private List<Image> heroes;
    [SerializeField] private TMP_Text bossFightTimer;
    private void Start()
    {
        CombatManager combatManager = CombatManager.GetInstance();

        InteractionNodeData.Instance.PopulatePossibleNodesList();
        MapProgress.Instance.Clear();

        // The unlock animation is hidden and its flag cleared when no unlock is pending or the
        // zone is Dreek.
        if (!ProgressManager.Instance.playUnlockAnimation || MapGlobalInfo.zone == ZoneId.Dreek)
        {
            unlockAnimation.SetActive(false);
            unlockAnimationText.SetActive(false);
            
            ProgressManager.Instance.playUnlockAnimation = false;
        }

        if (combatManager)
        {
            if (combatManager.CombatVictory)
            {
                SoundManager.Play(winSFX, AudioVolumes.EffectVolume);
            }

            // A loss also hides the unlock animation, even if one was pending.
            if (!combatManager.CombatVictory)
            {
                loseText.SetActive(true);
                title.gameObject.SetActive(false);
                unlockAnimation.SetActive(false);
                unlockAnimationText.SetActive(false);
                loseText.GetComponentInChildren<TMP_Text>().text = ColorManager.Instance.ReplaceColorTags(Lean.Localization.LeanLocalization.GetTranslationText("BossLose"));
            }
            else
            {
                title.text = ColorManager.Instance.ReplaceColorTags(Lean.Localization.LeanLocalization.GetTranslationText("BossVictory"));
            }

            var i = 0;
            // Sprites map to portrait slots by index, so heroes needs at least as many entries as
            // lastPartySprites; null sprites hide their slot, and extra slots are left untouched.
            foreach (var heroSprite in ProgressManager.Instance.lastPartySprites)
            {
                if (heroSprite != null)
                {
                    heroes[i].sprite = heroSprite;
                }
                else
                {
                    heroes[i].gameObject.SetActive(false);
                }

                i++;
            }
                
            if (combatManager.BossFight)
            {
                // The duration is shown with two decimals and an 's' suffix.
                bossFightTimer.text= Lean.Localization.LeanLocalization.GetTranslationText("BossFightTimer") +": "+ ProgressManager.Instance.bossFightDuration.ToString("f2")+"s"; 
            }
            else
            {
                bossFightTimer.gameObject.SetActive(false);
            }
        }
    }
}
