/*
 * Keeps one KingSkillsManager in the static Instance; any later one destroys its own game object
 * in Awake.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

public class KingSkillsManager : MonoBehaviour
{
	public static KingSkillsManager Instance;

	private void Awake()
	{
		if (Instance && Instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			Instance = this;
		}
	}
}
