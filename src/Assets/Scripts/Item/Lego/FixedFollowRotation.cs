/*
 * Each LateUpdate, sets the world rotation to 180 degrees about Y when the graphics look to the
 * negative side, and to no rotation otherwise.
 */
using UnityEngine;

public class FixedFollowRotation : MonoBehaviour
{
    private GraphicsContainer graphicsContainer;
    
    private void Awake()
    {
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
    }

    private void LateUpdate()
    {
        var flipped = graphicsContainer.GetLookingSide() < 0;
        transform.eulerAngles = flipped ? new Vector3(0,180,0) : Vector3.zero;
    }
}
