/*
 * On creation, tags the entity "left" or "back" with roughly equal odds.
 */
using UnityEngine;

public class ShadowWizardTagger : MonoBehaviour
{
    private void Awake()
    {
        gameObject.GetComponentPlugged<EntityController>().Tags.Add(Random.value > 0.5f ? "left" : "back");
    }
}
