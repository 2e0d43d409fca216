/*
 * Keeps one ScavangeController: the first detaches to the scene root, and later ones destroy their
 * own game object.
 */
using System;
using UnityEngine;

public class ScavangeController : MonoBehaviour
{
	public static ScavangeController Instance;

	private void Awake()
	{
		if (Instance)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		Instance = this;
		base.transform.SetParent(null);
	}
}
