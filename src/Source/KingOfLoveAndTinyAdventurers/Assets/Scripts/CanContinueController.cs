/*
 * On Awake, sets the static CanContinue to true only for a compatible save version on a nonzero
 * map layer.
 */
using UnityEngine;

public class CanContinueController: MonoBehaviour
{
    public static bool CanContinue;
    void Awake()
    {
        if (!SaveVersion.Instance.IsCompatibleVersion() || MapGlobalInfo.actualLayer == 0)
            CanContinue = false;
        else
        { 
            CanContinue = true;
        }
    }
}
