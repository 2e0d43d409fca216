/*
 * Draws one synergy row: a tinted icon, a shade when no hero provides it, and a row of nodes
 * filled up to the hero count. It shows the synergy tooltip on pointer hover, or at its own
 * position through ShowTooltip.
 */
using System.Collections.Generic;
using Synergies;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace UI {
    public class SynergyDisplay : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ITooltipHaver {
        [SerializeField] private List<UnityEngine.UI.Image> nodes;
        [SerializeField] private List<Sprite> nodeColors;
        [SerializeField] private Image icon;
        [SerializeField] private Image iconShade;

        private int amount;
        private SynergyData synergy;
        private SynergyWindow window;

        //show tooltips when your cursor enters the box
        public void OnPointerEnter(PointerEventData eventData) {
            if (synergy)
            {
                TooltipManager.Instance.SetUpSynergy(synergy, amount);
                AudioMenuOpener.Play(Data.SoundType.Hover);
            }
        }

        //hide tooltips when your cursor leaves the box
        public void OnPointerExit(PointerEventData eventData) {
            TooltipManager.Instance.End();
        }

        public void Initialize(SynergyData synergy, int amount, SynergyWindow window) {
            this.amount = amount;
            this.window = window;
            this.synergy = synergy;
            icon.color = synergy.Color;
            icon.sprite = synergy.Sprite;

            iconShade.gameObject.SetActive(amount == 0);

            // Counts of 1 and 4 get their own sprite and any other count uses nodeColors[2], so
            // nodeColors needs at least four entries.
            Sprite nodeSprite = amount switch {
                1 => nodeColors[1],
                4 => nodeColors[3],
                _ => nodeColors[2]
            };

            // The first amount nodes get that sprite and the rest the empty sprite nodeColors[0]:
            // with four nodes and amount 2, two are filled and two empty; amount 0 leaves all
            // empty. amount must not exceed nodes.Count.
            int i = 0;
            for (; i < amount; i++) {
                nodes[i].sprite = nodeSprite;
            }

            for (; i < nodes.Count; i++) {
                nodes[i].sprite = nodeColors[0];
            }
        }

        public void ShowTooltip() {
            if (!synergy) {
                return;
            }

            TooltipManager.SetControllerPosition(transform.position);
            TooltipManager.Instance.SetUpSynergy(synergy, amount);
        }

        public void HideTooltip() {
            TooltipManager.Instance.End();
        }
    }
}
