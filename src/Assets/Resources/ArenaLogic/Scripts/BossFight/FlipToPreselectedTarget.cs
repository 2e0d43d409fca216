/*
 * Faces this object toward the assigned entity once at start, setting x scale to 1 when the entity
 * is to the right and -1 otherwise.
 */
using UnityEngine;

public class FlipToPreselectedTarget : MonoBehaviour
{
	[SerializeField]
	private EntityController entity;

	private void Start()
	{
		if (!entity)
		{
			return;
		}
		float num = entity.transform.position.x - base.transform.position.x;
		base.transform.localScale = new Vector3((num > 0f) ? 1 : (-1), 1f, 1f);
	}
}
