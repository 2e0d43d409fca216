/*
 * Serializable data blocks that configure combat content. EliteHeroInfo holds one hero's themed
 * stages, indexed 0 to 2 by elite tier, plus its standard waves. EnemyKeyPair ties wave-file keys
 * to an enemy prefab. Stage lists forced and random wave files. StageSpawnInfo stores parsed
 * waves, and ZoneExtraWaves groups extra wave files by difficulty.
 */
using BRAVETOR.Levels;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class EliteHeroInfo
{
	public string heroID = "ChangeMe";

	public List<StageData> stages = new List<StageData>();

	public List<TextAsset> StandardCombatWaves = new List<TextAsset>();
}
[System.Serializable]
public class EnemyKeyPair
{
	[FormerlySerializedAs("enemy")]
	public Health Enemy;

	[FormerlySerializedAs("keys")]
	public List<string> Keys;
}
[System.Serializable]
public class Stage
{
	[FormerlySerializedAs("forcedWavesStart")]
	public List<TextAsset> ForcedWavesStart = new List<TextAsset>();

	[FormerlySerializedAs("goldReward")]
	public int GoldReward;

	[FormerlySerializedAs("randomWavesCount")]
	public int RandomWavesCount;

	[FormerlySerializedAs("randomWaves")]
	public List<TextAsset> RandomWaves = new List<TextAsset>();

	[FormerlySerializedAs("forcedWavesEnd")]
	public List<TextAsset> ForcedWavesEnd = new List<TextAsset>();

	public List<TextAsset> GetStageConfiguration()
	{
		List<TextAsset> list = new List<TextAsset>();
		list.AddRange(ForcedWavesStart);
		// Random picks here are drawn independently, so the same asset can appear more than once.
		for (int i = 0; i < RandomWavesCount; i++)
		{
			TextAsset item = RandomWaves[Random.Range(0, RandomWaves.Count)];
			list.Add(item);
		}
		list.AddRange(ForcedWavesEnd);
		return list;
	}
}
[System.Serializable]
public class StageSpawnInfo
{
	public List<List<Cluster>> Waves = new List<List<Cluster>>();

	[FormerlySerializedAs("debugList")]
	public List<TextAsset> DebugList;

	public List<List<Cluster>> GetWaves()
	{
		// An empty wave list is filled from DebugList. This parses through the CombatManager
		// singleton, so its enemy lookups must already be built.
		if (Waves.Count == 0)
		{
			ReadDebug();
		}
		return Waves;
	}

	private void ReadDebug()
	{
		CombatManager combatManager = CombatManager.GetInstance();
		foreach (TextAsset Debug in DebugList)
		{
			Waves.Add(combatManager.ReadStageText(Debug, isEvent: false));
		}
	}
}
[System.Serializable]
public class ZoneExtraWaves
{
	public ZoneId ZoneId;

	public List<DiffExtraWaves> DiffExtraWaves = new List<DiffExtraWaves>();

	public List<TextAsset> GetWaves(CombatDifficulties diff)
	{
		// Returns the wave list of the first entry matching the difficulty, or null when none
		// matches.
		return (from x in DiffExtraWaves
			where x.Diff == diff
			select x into x
			select x.Waves).FirstOrDefault();
	}
}
[System.Serializable]
public class DiffExtraWaves
{
	public CombatDifficulties Diff;

	public List<TextAsset> Waves = new List<TextAsset>();
}
