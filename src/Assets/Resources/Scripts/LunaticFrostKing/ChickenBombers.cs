/*
 * Drives the bomber-chicken run of the boss's half-health phase and the later periodic chicken
 * summons. When the object first becomes active, Start waits three seconds and then sends bomber
 * chickens along the configured start–end point pairs. The first wave sends three staggered
 * bombers per pair, followed by two rapid volleys of three bursts each. Each bomber tweens to its
 * end point and is destroyed on arrival. After a final pause Start calls Comeback on the half
 * controller, and Comeback in turn calls SummonChickens repeatedly.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[System.Serializable]
public class PointPair
{
    public Vector2 startPoint;
    public Vector2 endPoint;
}

public class ChickenBombers : MonoBehaviour
{
    [SerializeField]
    private BossFrostHalfController bossFrostHalfController;
    [SerializeField]
    private List<PointPair> pointPairs = new List<PointPair>();
    [SerializeField]
    private List<PointPair> rapidFire1 = new List<PointPair>();
    [SerializeField]
    private List<PointPair> rapidFire2 = new List<PointPair>();
    [SerializeField]
    private EntityController chickenRef;
    [SerializeField]
    private EntityController bomberChickenRef;
    /// <summary>
    /// Passed to DOMove as its duration, so each flight takes 3 seconds whatever the pair's length.
    /// </summary>
    private float speed = 3f;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(3f);

        // First phase
        foreach (PointPair pair in pointPairs)
        {
            // Three bombers per pair, 0.25 seconds apart, then 3 seconds before the next pair;
            // with two pairs this wave lasts about 7.5 seconds.
            for (int i = 0; i < 3; i++)
            {
                yield return new WaitForSeconds(0.25f);

                EntityController chick = Instantiate(bomberChickenRef, pair.startPoint, Quaternion.identity);
                chick.gameObject.SetActive(true);
                // The closure captures this iteration's chick, so each tween destroys its own
                // bomber.
                chick.transform.DOMove(pair.endPoint, this.speed, false).OnComplete(delegate
                {
                    Destroy(chick.gameObject);
                });
            }
            yield return new WaitForSeconds(3f);
        }

        // Second phase
        for (int i = 0; i < 3; i++)
        {
            // All pairs of a volley spawn in the same frame, and the three volleys are 0.25
            // seconds apart.
            foreach (PointPair pair in rapidFire1)
            {
                EntityController chick = Instantiate(bomberChickenRef, pair.startPoint, Quaternion.identity);
                chick.gameObject.SetActive(true);
                chick.transform.DOMove(pair.endPoint, this.speed, false).OnComplete(delegate
                {
                    Destroy(chick.gameObject);
                });
            }
            yield return new WaitForSeconds(0.25f);
        }

        yield return new WaitForSeconds(3f);

        for (int i = 0; i < 3; i++)
        {
            foreach (PointPair pair in rapidFire2)
            {
                EntityController chick = Instantiate(bomberChickenRef, pair.startPoint, Quaternion.identity);
                chick.gameObject.SetActive(true);
                chick.transform.DOMove(pair.endPoint, this.speed, false).OnComplete(delegate
                {
                    Destroy(chick.gameObject);
                });
            }
            yield return new WaitForSeconds(0.25f);
        }

        yield return new WaitForSeconds(3f);
        bossFrostHalfController.Comeback();
    }

    public void SummonChickens()
    {
        // The spawn point is (15, 10), or (-15, 10) with even odds; all three chickens appear on
        // that one point.
        Vector2 originalPosition = new Vector2(15f, 10f);
        if (Random.value > 0.5f)
        {
            originalPosition.x = -originalPosition.x;
        }
        for (int i = 0; i < 3; i++)
        {
            EntityController chick = Instantiate(chickenRef, originalPosition, Quaternion.identity);
            chick.gameObject.SetActive(true);
        }
    }
}
