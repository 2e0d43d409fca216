/*
 * Sets a minimum movement value on this object's movement controller in Start, after every Awake
 * has run.
 */
using UnityEngine;

public class SetMinSpeedPlugin : MonoBehaviour
{
    [SerializeField] float newMinSpeed = 0.5f;

    MovementController movementController;

    private void Awake()
    {
        movementController = GetComponent<MovementController>();
    }

    private void Start()
    {
        movementController.SetMinMovement(newMinSpeed);
    }
}
