/*
 * Keeps the first instance alive across scene loads as Instance. Later copies destroy only this
 * component, not their GameObject.
 */
using Lean.Localization;
using UnityEngine;

public class LeanLocalizationGlobal : MonoBehaviour
{
    public static LeanLocalizationGlobal Instance;

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(Instance);
        }
        else
        {
            Destroy(this);
        }
    }
}
