/*
 * Moves this object under the graphics container's transform at Start so it follows that
 * container; without a container it stays where it is.
 */
using UnityEngine;

public class ParasiteImage : MonoBehaviour
{
	private GraphicsContainer graphicsContainer;

	private void Awake()
	{
		graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();
	}

	private void Start()
	{
		if(!graphicsContainer)
		{
			return;
		}
		transform.SetParent(graphicsContainer.GetGraphicsContainer());
	}
}
