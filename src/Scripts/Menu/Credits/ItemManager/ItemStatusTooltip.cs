/*
 * Handles the status icon of an item-pool cell. Hovering looks up the icon's current sprite in
 * sprites and shows the tooltip stored under the key at the same index in keys. Pressing toggles
 * the cell. The two lists are parallel, so keys must reach the matched sprite's index.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemStatusTooltip: UnityEngine.MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler
{
    [UnityEngine.SerializeField]
    private ItemCellPool itemCellPool;
    public Image icon;
    public List<UnityEngine.Sprite> sprites;
    public List<string> keys;

    public void OnPointerEnter(PointerEventData eventData)
    {
        int i = 0;
        // There is no break, so every matching entry fires; a sprite not in the list shows no
        // tooltip.
        foreach (var sprite in sprites)
            {
                if (icon.sprite == sprite)
                {
                   TooltipManager.Instance.SetUpUsingKey(keys[i]);
                   AudioMenuOpener.Play(Data.SoundType.Hover);
                }
                i++;
            }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance?.End();
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        itemCellPool.Toggle();
    }
}
