/*
 * Moves the object to random nearby points forever, through a coroutine started in Start.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BRAVETOR.Utilities;
using UnityEngine;
using Random = UnityEngine.Random;

public class WanderMovement : MonoBehaviour
{
    [SerializeField]
    private float maxMoveDistance = 2f;
    [SerializeField]
    private float waitTimeBase = 2f;
    [SerializeField]
    private float waitTimeDelta = 0.75f;
    
    private void Start()
    {
        StartCoroutine(Wander());
    }

    IEnumerator Wander()
    {
        while (true)
        {
            // The offset is a random point in the unit circle scaled by 0.5 to maxMoveDistance, so
            // its length stays below maxMoveDistance but can be near zero.
            var newDestination = Random.insideUnitCircle * Random.Range(0.5f, maxMoveDistance);
            newDestination += (Vector2) this.transform.position;
            // Points outside the camera viewport are retried next frame. Accepted moves tween for
            // 0.5 s and then wait waitTimeBase ± waitTimeDelta, 1.25 to 2.75 s by default.
            if (newDestination.IsInsideCameraViewport())
            {
                transform.DOMove(newDestination, 0.5f);
                yield return new WaitForSeconds(waitTimeBase + Random.Range(-waitTimeDelta, waitTimeDelta));
            }
            else
            {
                yield return null;
            }
        }
    }
}
