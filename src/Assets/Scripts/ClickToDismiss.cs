using UnityEngine;
using UnityEngine.EventSystems;

public class ClickToDismiss : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // Hides the whole object this script sits on after one click.
        gameObject.SetActive(false);
    }
}
