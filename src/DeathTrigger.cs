/*
 * Abstract component whose subclasses each decide how to react to a dying Health.
 */
using UnityEngine;

public abstract class DeathTrigger : MonoBehaviour {
    public abstract void Activate(Health dyingHealth);
}
