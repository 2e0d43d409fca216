/*
 * Lets the body move under physics for a delay after spawn, then makes it static and turns its
 * collider into a trigger.
 */
using System.Collections;
using UnityEngine;

public class Solidify : MonoBehaviour
{
    [SerializeField] private Collider2D collider;
    [SerializeField] private float delay = 1.5f;
    [SerializeField] private Rigidbody2D rb;

    private void Start()
    {
        StartCoroutine(SolidifyTimer());
    }

    private IEnumerator SolidifyTimer()
    {
        rb.bodyType = RigidbodyType2D.Dynamic;
        yield return new WaitForSeconds(delay);
        rb.bodyType = RigidbodyType2D.Static;
        collider.isTrigger = true;
    }
}
