/*
 * After timeForEndAnim seconds, detaches the object from its parent and fires the animator's
 * "EndAnim" trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BarrageEndAnim : MonoBehaviour
{
    [SerializeField]
    private float timeForEndAnim = 4;
    [SerializeField]
    private Animator animator;

    private float timeStart;
    IEnumerator Start()
    {
        timeStart = Time.time;
        yield return new WaitForSeconds(timeForEndAnim);
        // Passing true keeps the world position, so the object stays where it is on screen when it
        // leaves the parent.
        transform.SetParent(null, true);
        if (animator)
        {
            animator.SetTrigger("EndAnim");
        }
    }
}
