using UnityEngine;
using UnityEngine.UI;

public class ReverseImageMask : Image
{
    private static readonly int StencilComp = Shader.PropertyToID("_StencilComp");

    public override Material materialForRendering
    {
        get
        {
            Material transparentMaterial = new Material(base.materialForRendering);
            transparentMaterial.SetInt(StencilComp, (int)UnityEngine.Rendering.CompareFunction.NotEqual);
            return transparentMaterial;
        }
    }
}
