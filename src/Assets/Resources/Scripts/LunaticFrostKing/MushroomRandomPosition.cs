/*
 * On start, moves the object to a random point within range of where it was placed; when the
 * object is selected, the editor gizmo draws that range.
 */
using UnityEngine;

public class MushroomRandomPosition : MonoBehaviour
{
    [SerializeField]
    private float range = 3f;

    private void Start()
    {
        Vector2 position = (Vector2)transform.position + Random.insideUnitCircle * range;
        transform.position = position;
    }

    private void Update()
    {
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, range);
    }
}
