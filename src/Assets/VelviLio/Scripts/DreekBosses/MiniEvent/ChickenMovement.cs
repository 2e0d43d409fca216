/*
 * Moves an entity back and forth forever. Start alternates between +x and -x, and each step calls
 * the movement controller every frame while turning the graphics toward the step direction.
 */
using System.Collections;
using UnityEngine;

public class ChickenMovement : MovementOperator
{
    GraphicsContainer graphicsContainer;

    protected override void Awake()
    {
        base.Awake();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    IEnumerator Start()
    {
        int direction = 1;
        while (true)
        {
            yield return MoveABit(new Vector3(direction, 0, 0));
            direction *= -1;
        }
    }

    /// <summary>
    /// Each step lasts 0.5 s of game time.
    /// </summary>
    IEnumerator MoveABit(Vector3 direction)
    {
        float timer = Time.time + 0.5f;
        while (timer > Time.time)
        {
            movementController.Move(direction, 0);
            graphicsContainer?.LookAt(transform.position + direction, false);
            yield return null;
        }
    }
}
