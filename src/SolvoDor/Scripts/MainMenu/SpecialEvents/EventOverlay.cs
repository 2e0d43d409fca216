/*
 * On Start, adds the event overlay prefab under the foreground only when event overlays are
 * enabled and the XmasEvent preference is 1.
 */
using UnityEngine;

public class EventOverlay : MonoBehaviour
{
    [SerializeField]
    public SpriteRenderer foreground;
    private void Start()
    {
        if (InteractionNodeData.Instance.eventOverlaysActive)
        {
            if (PlayerPrefs.GetInt("XmasEvent", 0) == 1)
            {
                Instantiate(InteractionNodeData.Instance.eventOverlaySprite, foreground.transform);
            }
        }
    }
}
