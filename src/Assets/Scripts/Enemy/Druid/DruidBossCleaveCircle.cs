/*
 * Shows a cleave warning that fills up over timeFill seconds. After it fills, the charging images
 * are swapped for the end image, and the circle detaches from its parent so that it stays where it
 * is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DruidBossCleaveCircle : MonoBehaviour
{
    [SerializeField] private Image circleBase;
    [SerializeField] private Image circleEnd;
    [SerializeField] private Image circleFill;
    /// <summary>
    /// Fill time in seconds. It is public so that the spawning code can match it to the attack's
    /// wind-up.
    /// </summary>
    public float timeFill = 2;

    private void Start()
    {
        transform.right = Vector3.zero;
        StartCoroutine(Filling());
    }

    private IEnumerator Filling()
    {
        var passedTime = 0f;
        while (passedTime < timeFill)
        {
            passedTime += Time.deltaTime;;
            yield return null;
            // Fill is updated each frame after the yield. With timeFill 2 at 60 fps it reaches 1
            // after about 120 frames.
            circleFill.fillAmount = passedTime / timeFill;
        }

        circleEnd.gameObject.SetActive(true);
        circleBase.gameObject.SetActive(false);
        circleFill.gameObject.SetActive(false);
        // Unparenting keeps the finished circle in place, and alive, if the boss moves or is
        // destroyed.
        transform.SetParent(null);
    }
}
