/*
 * Each frame, collects every collider overlapping this object's BoxCollider2D with no filtering
 * and prints the count when there are any. It has no other effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class TentacleSmackV2 : MonoBehaviour
{
	private BoxCollider2D boxCollider2D;
	private void Awake()
	{
		boxCollider2D = gameObject.GetComponentPlugged<BoxCollider2D>();
	}

	private void Update()
	{
		var filter = new ContactFilter2D().NoFilter();
		var collisions = new List<Collider2D>();
		var value = Physics2D.OverlapCollider(boxCollider2D, filter, collisions);
		if (value > 0)
			print("collisions: " + value);
	}
}
