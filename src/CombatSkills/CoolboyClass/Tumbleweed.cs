/*
 * Gives a tumbleweed a random scale from Random.Range over 1 and 0.4 and spins it to match its
 * motion each frame.
 */
using UnityEngine;

public class Tumbleweed : MonoBehaviour
{
    Rigidbody2D rigidbody2D;

    private void Awake()
    {
        rigidbody2D = gameObject.GetComponentPlugged<Rigidbody2D>();
    }

    private void Start()
    {
        var scalev = Random.Range(1f, .4f);
        transform.localScale = new Vector3(scalev, scalev);
    }

    void Update()
    {
        var velocityRef = rigidbody2D.velocity;
        // The positive checks come first, so a velocity of (-1, 0.6) still spins at -60. With both
        // components within ±0.5, rotation stops.
        if (velocityRef.x > .5f || velocityRef.y > .5f)
        {
            rigidbody2D.angularVelocity = -60f;
            return;
        }

        if (velocityRef.x < -.5f || velocityRef.y < -.5f)
        {
            rigidbody2D.angularVelocity = 60f;
            return;
        }

        rigidbody2D.angularVelocity = 0f;
    }
}
