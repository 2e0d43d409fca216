/*
 * Keeps one manager container alive across scenes, destroying duplicates, and switches on every
 * child manager when the kept one wakes.
 */
using UnityEngine;

public class CoreManagers : MonoBehaviour
{
    static CoreManagers Instance;
    public void Awake()
    {
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
        foreach (Transform manager in transform)
        {
            manager.gameObject.SetActive(true);
        }
    }
}
