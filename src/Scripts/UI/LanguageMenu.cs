/*
 * Exposes a parameterless Show method whose body performs no action.
 */
using UnityEngine;

public class LanguageMenu : MonoBehaviour
{
    public void Show()
    {
        
    }
}
