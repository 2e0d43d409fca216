/*
 * Holds global option flags on a singleton; a later duplicate destroys only its own component,
 * which leaves the first Instance and its values in place.
 */
using UnityEngine;

public class GlobalOptions : MonoBehaviour
{
    public static GlobalOptions Instance;

    public bool combatZoom = true;
    public bool damageNumbers;
    public bool positivity;
    public bool screenshake = true;
    public bool steamRestore = true;
    public bool pauseOutFocus = true;

    private void Awake()
    {
        if (Instance && Instance != this)
        {
            Destroy(this);
            return;
        }
        Instance = this;
    }
}
