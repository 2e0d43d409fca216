/*
 * Routes both pointer hover and UI navigation selection to the owning controller as a choice of
 * this element's index, so mouse and focus changes pick the same option.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InteractionHeroSelector : MonoBehaviour, IPointerEnterHandler, ISelectHandler
{
    [SerializeField] private InteractionNodeController owner;
    [SerializeField] private int index;


    #region PointerEvents

    public void OnPointerEnter(PointerEventData eventData)
    {
        SetAsSelected();
    }

    #endregion

    public void OnSelect(BaseEventData eventData)
    {
        SetAsSelected();
    }

    public void SetAsSelected() {
        owner.ChangeOption(index);
    }
}
