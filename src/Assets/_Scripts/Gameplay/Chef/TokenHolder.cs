using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This class is attatched to the instantiated slots inside the Chef panel
/// </summary>
public class TokenHolder : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] int index;
    [SerializeField] GameObject owner;
    /// <summary>
    /// The CookerController must sit on owner itself, or the press does nothing. index picks which
    /// token is returned.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        //This function finds the Pot from the owner so the class knows where to withdraw the token
        var cookerController = owner.GetComponent<CookerController>();
        if (cookerController)
        {
            cookerController.GiveBackTokenIndex(index);
        }
    }
}
