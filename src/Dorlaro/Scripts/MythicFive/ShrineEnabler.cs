/*
 * Holds a serialized ShrineController reference and has no behaviour of its own.
 */
using UnityEngine;

public class ShrineEnabler : MonoBehaviour
{
    [SerializeField] ShrineController shrineController;
}
