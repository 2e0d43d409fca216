/*
 * Draws an Image through a copy of its normal material with the stencil comparison set to
 * NotEqual. Each read of the material destroys the previous copy and makes a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReverseImageMask : Image
{
    private static readonly int StencilComp = Shader.PropertyToID("_StencilComp");
    private Material transparentMaterial;

    public override Material materialForRendering
    {
        get
        {
            if (transparentMaterial != null) { Destroy(transparentMaterial); }
            transparentMaterial = new Material(base.materialForRendering);
            transparentMaterial.SetInt(StencilComp, (int)UnityEngine.Rendering.CompareFunction.NotEqual);
            return transparentMaterial;
        }
    }
}
