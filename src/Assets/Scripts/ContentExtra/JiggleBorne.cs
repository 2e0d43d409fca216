/*
 * Nudges the object once at start by a random offset within a circle of radius jiggleFactor.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

public class JiggleBorne : MonoBehaviour
{
    [SerializeField] private float jiggleFactor = 0.05f;

	private void Start()
    {
		// move slightly randomly on borne created
		transform.position += (Vector3)UnityEngine.Random.insideUnitCircle * jiggleFactor;
    }

}
