using UnityEngine;

/// <summary>
///     Clamps the object to the screen.
/// </summary>
public class ClampToScreen : MonoBehaviour
{
    ///////////////////
    /// Lifecycle   ///
    ///////////////////
    /// <summary>
    ///     Clamps the transform to the screen. Useful for objects that shouldn't ever go offscreen.
    /// </summary>
    private void Start()
    {
        // Clamped once at Start. Without a CombatSpawner the position is left as is.
        if (CombatSpawner.Instance)
            transform.position = CombatSpawner.Instance.ClampToScreen(transform.position);
    }
}
