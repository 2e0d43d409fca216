using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Marks a menu button while it is selected; a disabled button is not marked.
/// </summary>
public class SelectMenuButton : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    [SerializeField] private GameObject selectedMarker;

    private bool disabled;

    public void OnSelect(BaseEventData eventData)
    {
        if (disabled)
            return;
        selectedMarker.SetActive(true);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        selectedMarker.SetActive(false);
    }

    public void Disable()
    {
        disabled = true;
        selectedMarker.SetActive(false);
    }
}
