/*
 * Sweeps a material's shine value toward a target every frame and restarts the sweep every five
 * seconds from a coroutine.
 */
using System.Collections;
using UnityEngine;
using Utility;

public class ShineEffect : MonoBehaviour
{
    [SerializeField] private Material mainMaterial;
    private float slideSpeed = 5f;
    private float value = 0f;

    public void Start()
    {
        StartCoroutine(PerformShineEffect());
    }
    
    public void Update()
    {
        // Each frame moves the value a deltaTime × 5 share of the remaining gap, so it eases in
        // and slows near the target.
        mainMaterial.SetFloat("_ShineLocation", Mathf.Lerp(mainMaterial.GetFloat("_ShineLocation"), value, Time.deltaTime * slideSpeed));
    }

    private IEnumerator PerformShineEffect()
    {
        while (true)
        {
            // The value is snapped to 0 on each pass. The target is 0 during the first five
            // seconds and 1 after, so each reset sweeps back up toward 1.
            mainMaterial.SetFloat("_ShineLocation", 0);
            yield return new WaitForSeconds(5f);
            value = 1f;
        }
    }
}
