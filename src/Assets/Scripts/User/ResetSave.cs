/*
 * Exposes reset and unlock-all entry points whose bodies are empty.
 */
using UnityEngine;

public class ResetSave : MonoBehaviour
{
    public void Reset()
    {
    }

    public void UnlockAll()
    {
    }
}
