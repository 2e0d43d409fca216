/*
 * Publishes the most recently awakened instance through a static field.
 */
using UnityEngine;

public class ScaledCornerController : MonoBehaviour
{
    public static ScaledCornerController Instance;
    private void Awake()
    {
        Instance = this;
    }
}
