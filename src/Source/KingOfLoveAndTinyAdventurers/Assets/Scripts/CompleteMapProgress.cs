/*
 * Exposes a public method that forwards to MapProgress.Instance.CompleteNode.
 */
using BRAVETOR.Levels;
using UnityEngine;

public class CompleteMapProgress : MonoBehaviour
{
    public void CompleteProgress()
    {
        MapProgress.Instance.CompleteNode();
    }
}
