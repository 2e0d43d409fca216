/*
 * Publishes the serialized pivot through a static field once Awake has run. A later Awake
 * overwrites it.
 */
using UnityEngine;

public class CombatCanvas : MonoBehaviour
{
    [SerializeField] private Transform pivotRef;

    public static Transform Pivot;

    private void Awake()
    {
        Pivot = pivotRef;
    }
}
