/*
 * Plays a shine sweep on a material when the pointer enters this UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Utility;

public class ShineOnHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Material mainMaterial;
    private float slideSpeed = 5f;
    private float value = 0f;

    public void Update()
    {
        // Unscaled time keeps the sweep moving when the time scale is zero. Each frame closes a
        // fraction of the gap to the target.
        mainMaterial.SetFloat("_ShineLocation", Mathf.Lerp(mainMaterial.GetFloat("_ShineLocation"), value, Time.unscaledDeltaTime * slideSpeed));
    }
    
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The value snaps to 0 and the target stays at 1, so every enter replays the full sweep.
        mainMaterial.SetFloat("_ShineLocation", 0);
        value = 1f;
    }

    public void OnPointerExit(PointerEventData eventData)
    {

    }

    private void Start()
    {
        // The material value is reset on start and on destroy, so it does not keep a partial shine
        // between uses.
        mainMaterial.SetFloat("_ShineLocation", 0);
    }

    private void OnDestroy()
    {
        mainMaterial.SetFloat("_ShineLocation", 0);
    }
}
