/*
 * On Start, if the item's "GlassShiv" attribute is positive, applies the broken-item data again
 * through TransformShiv.
 */
using UnityEngine;

public class GlassShivSaveCheck : MonoBehaviour
{
    [SerializeField] AttributeController itemAtt;
    [SerializeField] ItemMetaTransformEndCombat glassShiv;

    private void Start()
    {
        if(itemAtt.GetAttribute("GlassShiv").Value <= 0) return;
        glassShiv.TransformShiv();

    }
}
