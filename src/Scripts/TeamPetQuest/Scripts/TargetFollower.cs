/*
 * Keeps this object at a fixed offset from a target in each LateUpdate and destroys itself once
 * the target is gone; with findKing set, the target becomes the king after one frame.
 */
#pragma warning disable 0649

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TargetFollower : MonoBehaviour
{
    [SerializeField] private Vector3 offset;
    [SerializeField] private Transform target;
    [SerializeField] private bool findKing;
    
    private bool initialized;

    private IEnumerator Start()
    {
        yield return null;
        if (findKing)
            target = KingController.Instance.transform;

        initialized = true;
    }

    private void LateUpdate()
    {
        // Following is skipped until Start has waited its frame and possibly replaced the target.
        if (!initialized)
            return;
        
        if (!target)
        {
            Destroy(gameObject);
            return;
        }

        transform.position = target.position + offset;
    }
}
