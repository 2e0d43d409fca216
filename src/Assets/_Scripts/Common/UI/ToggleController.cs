using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is attatched to the Toggle images in the settings menu
/// </summary>
public class ToggleController : MonoBehaviour
{
    [SerializeField] Image marker;
    [SerializeField] public bool state;

    /// <summary>
    /// Applies the serialized value so the marker matches it on start.
    /// </summary>
    public void Start()
    {
        SetState(state);
    }
    public void SetState(bool _value)
    {
        state = _value;
        marker.enabled = state;
    }

    /// <summary>
    /// State and marker.enabled are always changed together and must stay in step.
    /// </summary>
    public void Toggle()
    {
        state = !state;
        marker.enabled = state;
    }
}
