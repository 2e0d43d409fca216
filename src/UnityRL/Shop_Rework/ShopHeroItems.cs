/*
 * Item slots of one hero, shown either as full cells or as a miniature view, with a coroutine
 * crossfading between the two. SetUp binds each slot to the hero's item list and locks extra slots
 * below level 2, and GetEmptyItemCell finds a free unlocked slot. Fader restarts the fade toward
 * cells or toward the miniature. The fade is held at full cells while the pointer is over the
 * panel or a cell is dragged or selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ShopHeroItems : ShopBaseCellOwner, IPointerEnterHandler, IPointerExitHandler
{
    public Action<ItemData, int> OnItemsChanged;

    [SerializeField] List<PartyItem> itemCellsRework = new List<PartyItem>();


    [SerializeField] CanvasGroup cellsParent;
    [SerializeField] CanvasGroup miniatureParent;

    float fadeDelay = 0.05f;
    float currentCellsFade;

    Coroutine faderRef;

    bool isPointer;

    void Start()
    {
        Fader(false);
    }

    public void Clear()
    {
        // Stops any running fade first so it cannot overwrite the cleared alpha on a later frame.
        if (faderRef != null)
            StopCoroutine(faderRef);

        cellsParent.alpha = 0f;
        cellsParent.gameObject.SetActive(false);

        miniatureParent.alpha = 1f;
        foreach (Transform child in miniatureParent.transform)
            child.gameObject.SetActive(false);
    }

    public void SetUp(HeroDataRework heroData)
    {
        // At level 2 and up every slot shows its item; at level 1 or below only slot 0 does and
        // the others are locked. itemCellsRework needs at least as many cells as the hero has
        // items.
        for (int i = 0; i < heroData.Items.Count; i++)
        {
            itemCellsRework[i].SetList(heroData, i);

            if (heroData.Level > 1)
            {
                itemCellsRework[i].SetItem(heroData.Items[i]);
            }
            else
            {
                if (i == 0)
                {
                    itemCellsRework[i].SetItem(heroData.Items[i]);
                }
                else
                {
                    itemCellsRework[i].SetLocked();
                }
            }
        }
    }

    public PartyItem GetEmptyItemCell()
    {
        foreach (var item in itemCellsRework)
        {
            // Filled and locked slots are both skipped, and null means there is no free slot.
            if (item.ItemDataL != null || item.Locked)
                continue;
            return item;
        }

        return null;
    }

    public void Fader(bool entering)
    {
        // Only one fade runs at a time; starting a new one stops the old one.
        if (faderRef != null)
            StopCoroutine(faderRef);

        faderRef = StartCoroutine(FaderRoutine(entering));
    }

    IEnumerator FaderRoutine(bool showCells)
    {
        while (true)
        {
            // 1/fadeDelay is 20 per second, so fading in from 0 takes 0.05 s, and fading out at a
            // third of that rate takes about 0.15 s.
            var delta = Time.deltaTime * (1f / fadeDelay);
            currentCellsFade = Mathf.Clamp(currentCellsFade + (showCells ? delta : -(delta/3f)), 0f, 1f);

            var mustStay = false;
            foreach (var cell in itemCellsRework)
            {
                // A dragged or selected cell, or the pointer over the panel, pins the fade at 1
                // and keeps the routine running.
                if (cell.IsDragging || cell.IsSelected)
                {
                    currentCellsFade = 1f;
                    mustStay = true;
                    break;
                }
            }

            if (isPointer)
            {
                currentCellsFade = 1f;
                mustStay = true;
            }

            cellsParent.alpha = currentCellsFade;
            cellsParent.gameObject.SetActive(currentCellsFade > 0f);

            miniatureParent.alpha = 1f - currentCellsFade;

            // Otherwise the routine ends once the fade reaches 0 or 1.
            if (!mustStay)
            {
                if (currentCellsFade == 1f || currentCellsFade == 0f)
                    break;
            }

            yield return null;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isPointer = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointer = false;
    }

    public List<PartyItem> GetItems() => itemCellsRework;
    public PartyItem GetFirstItem() => itemCellsRework[0];
}
