/*
 * Stores the chosen mutation in the KrasisMutation attribute of the controller it was given, then
 * destroys the whole picker.
 */
using UnityEngine;

public class MutationSelectionController : MonoBehaviour
{
    public AttributeController AttributeController;

    public void SetMutation(int mutation)
    {
        AttributeController.SetAttribute("KrasisMutation", new AttributeValue(mutation));
        Destroy(gameObject);
    }
}
