/*
 * Keeps a non-boss entity on screen by checking every 2 seconds and clamping its position to the
 * screen via CombatSpawner when it has left the camera viewport.
 */
using System.Collections;
using BRAVETOR.Utilities;
using UnityEngine;

public class BringBackToMap : MonoBehaviour
{
    private EntityController entityController;
    private Transform rootTransform;

    void Awake() {
        entityController = gameObject.GetComponentPlugged<EntityController>();
        rootTransform = entityController.transform;
        // On an entity tagged "boss", the GameObject holding this script is destroyed in Awake, so
        // the check loop never starts.
        if(entityController.IsOfTag("boss")) {
            Destroy(gameObject);
            return;
        }
    }

    /// <summary>
    /// Moves the entity's root transform, not this object's transform.
    /// </summary>
    IEnumerator Start()
    {
        while(true) {
            yield return new WaitForSeconds(2f);

            if(rootTransform.position.IsInsideCameraViewport() == false) {
                rootTransform.position = CombatSpawner.ClampToScreenStatic(rootTransform.position);
            }
        }
    }
}
