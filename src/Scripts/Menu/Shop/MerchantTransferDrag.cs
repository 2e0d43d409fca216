/*
 * Extends the merchant's drop area: drops here are forwarded to its ReceiveShopObject, and the
 * result is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MerchantTransferDrag : MonoBehaviour, IDropHandler
{
    [SerializeField] MerchantController merchantController;
    public void OnDrop(PointerEventData eventData)
    {
        merchantController.ReceiveShopObject(eventData.pointerDrag);
    }
}
