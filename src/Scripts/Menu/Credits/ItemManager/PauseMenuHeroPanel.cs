/*
 * Fills a pause-menu panel with the party's heroes and their items on Start and on every enable;
 * it hides itself when no king exists. Slots in heroList match PartyData.HeroesRework entries by
 * index, and empty party entries leave their slot hidden. Slot 4 always shows the king's current
 * body sprite. Heroes below level 2 show only their first item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuHeroPanel : MonoBehaviour
{
    [SerializeField] public List<GameObject> heroList = new List<GameObject>();

    private void Start()
    {
        UpdateHeroes();
    }

    private void OnEnable()
    {
        UpdateHeroes();
    }

    private void UpdateHeroes()
    {
        KingController kControl = KingController.Instance;
        if (!kControl)
        {
            gameObject.SetActive(false);
            return;
        }
        foreach (var hero in heroList)
        {
            hero.gameObject.SetActive(false);
        }
        // Counts null entries too, so each slot index stays aligned with its party position.
        int i = 0;
        foreach (HeroDataRework heroes in PartyData.Instance.HeroesRework)
        {
            if (heroes)
            {
                heroList[i].gameObject.SetActive(true);
                var itens = heroList[i].gameObject.GetComponentsInChildren<EndCombatHudHeroItem>();

                // Assumes the slot has at least as many item widgets as the hero has items.
                for (int nItem = 0; nItem < heroes.Items.Count; nItem++)
                {
                    // For example, a level 1 hero with three items shows item 0; items 1 and 2 get
                    // the base border and the default image.
                    if (heroes.Level < 2 && nItem > 0)
                    {
                        itens[nItem].SetItemBg(ItemManager.Instance.rarityBorders[0]);
                        itens[nItem].SetItemDefault();
                        continue;
                    }
                    ItemData item = heroes.Items[nItem];
                    if (item != null)
                    {
                        itens[nItem].SetItemBg(ItemManager.Instance.RarityStringToSpriteBorder(item.GetRarity()));
                        itens[nItem].SwapItemImage(item.Sprite);
                        itens[nItem].SetItemData(item);
                    }
                    else
                    {
                        itens[nItem].SetItemBg(ItemManager.Instance.rarityBorders[0]);
                        itens[nItem].SetItemNoone();
                    }
                }

                // Takes the first Image found, which may be on the slot root.
                heroList[i].GetComponentInChildren<Image>().sprite = heroes.Sprite;
            }
            i++;
        }

        // Written after the loop, so the king replaces anything the loop put in slot 4; heroList
        // needs at least five entries.
        heroList[4].gameObject.SetActive(true);
        heroList[4].GetComponentInChildren<Image>().sprite = kControl.gameObject.GetComponent<GraphicsContainer>().BodySpriteRenderer.sprite;
    }
}
