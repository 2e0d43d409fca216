/*
 * Persistent singleton that holds the current zone's stages and turns wave text files into lists
 * of spawn clusters. ZoneLoad runs on each zone change. It copies the zone's stages and enemy
 * sheets and rebuilds the key-to-enemy dictionaries that ReadStageText looks names up in, so it
 * must run before any wave is parsed. LoadSpawn, LoadThemedSpawn and LoadBossSpawn choose the wave
 * files, set Difficulty and BossFight, and fill a new SpawnInfo. LevelComplete and LevelLoop apply
 * PermaDeath, save and change scene. Spawn positions come from two index fields that keep cycling
 * across every parse.
 */
using BRAVETOR.Levels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class CombatManager : MonoBehaviour
{
	[SerializeField]
	private List<EnemyKeyPair> enemySheet;

	public string CombatNameZone = "Combat";

	public List<ZoneExtraWaves> ExtraZoneWaves = new List<ZoneExtraWaves>();

	public List<EnemyKeyPair> EventEnemySheet = new List<EnemyKeyPair>();

	public bool BossFight;

	public bool CombatDefeat;

	public bool CombatVictory;

	public CombatDifficulties Difficulty;

	public List<HeroDataRework> UnlockedHeroes = new List<HeroDataRework>();

	public List<HeroDataRework> ZoneHeroes = new List<HeroDataRework>();

	public StageData Stage1;

	public StageData Stage2;

	public StageData Stage3_4;

	public StageData Stage5_6;

	public StageData Stage7_8;

	public StageData Stage9_14;

	public StageData Stage15_20;

	public StageData StageElite;

	public StageData StageElite2;

	public StageData StageElite3;

	public StageData StageBoss;

	public StageData StageEvent;

	public StageData StageEvent2;

	public ZoneData Zone;

	public StageSpawnInfo SpawnInfo;

	private readonly SpawnX[] spawnXs = new SpawnX[3]
	{
		SpawnX.Left,
		SpawnX.Mid,
		SpawnX.Right
	};

	private readonly SpawnY[] spawnYs = new SpawnY[3]
	{
		SpawnY.Top,
		SpawnY.Mid,
		SpawnY.Bot
	};

	public static CombatManager Instance;

	private Dictionary<string, Health> enemyDictionary;

	private Dictionary<string, Health> enemyDictionaryEvent;

	public List<EliteHeroInfo> heroThemedLevels = new List<EliteHeroInfo>();

	private int spawnXIndex;

	private int spawnYIndex;

	private void Awake()
	{
		// A second copy destroys itself, so only the first instance lives on across scene loads.
		if (Instance)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		Instance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private void Start()
	{
		if (ZonesManager.Instance)
		{
			// The subscription is made only if ZonesManager already exists when Start runs.
			ZonesManager.Instance.OnCurrentZoneChange += new Action(ZoneLoad);
		}
	}

	public static CombatManager GetInstance()
	{
		return Instance;
	}

	public void ZoneLoad()
	{
		ZoneData currentZone = ZonesManager.Instance.CurrentZone;
		// With no current zone, every stage field keeps its earlier value.
		if (!currentZone)
		{
			return;
		}
		ZoneData eventZone = ZonesManager.Instance.EventZone;
		Stage1 = currentZone.Stage1;
		Stage2 = currentZone.Stage2;
		Stage3_4 = currentZone.Stage3_4;
		Stage5_6 = currentZone.Stage5_6;
		Stage7_8 = currentZone.Stage7_8;
		Stage9_14 = currentZone.Stage9_14;
		Stage15_20 = currentZone.Stage15_20;
		StageElite = currentZone.StageElite;
		StageElite2 = currentZone.StageElite2;
		StageElite3 = currentZone.StageElite3;
		StageBoss = currentZone.StageBoss;
		// Event stages and the event enemy sheet come from the event zone when one is set,
		// otherwise from the current zone. The normal enemy sheet always comes from the current
		// zone.
		if (eventZone)
		{
			StageEvent = eventZone.StageEvent;
			StageEvent2 = eventZone.StageEvent2;
			EventEnemySheet = eventZone.EnemySheet;
		}
		else
		{
			StageEvent = currentZone.StageEvent;
			StageEvent2 = currentZone.StageEvent2;
			EventEnemySheet = currentZone.EnemySheet;
		}
		Zone = currentZone;
		enemySheet = currentZone.EnemySheet;
		CombatNameZone = currentZone.CombatSceneName;
		ZoneHeroes = currentZone.Heroes;
		// Runs after both sheets are assigned, because the dictionaries are built from them.
		BuildEnemyDictionary();
	}

	public void LevelComplete(bool victory)
	{
		Chronos.TimeManager.ResetTimeScale();
		// Runs before SaveAll, so the removed heroes are gone from the save.
		CheckForPermaDeath();
		if (victory)
		{
			if (BossFight)
			{
				// A boss win completes the zone and resets the run before saving.
				ZonesManager.Instance.CompleteZone(Zone);
				ResetRun();
				WickedSaveManager.Instance.SaveAll();
				LevelLoader.Instance.GoToScene((Zone == ZonesManager.Instance.LastZone) ? "VictoryScreen" : "VictoryScreen");
			}
			else
			{
				LevelLoader.Instance.GoToScene("Shop Rework");
				WickedSaveManager.Instance.SaveAll();
			}
		}
		else
		{
			// A defeat also resets the run before saving.
			ResetRun();
			WickedSaveManager.Instance.SaveAll();
			LevelLoader.Instance.GoToScene("VictoryScreen");
		}
	}

	public void LevelLoop()
	{
		CheckForPermaDeath();
		WickedSaveManager.Instance.SaveAll();
		LevelLoader.Instance.GoToScene("Shop Rework");
	}

	private void CheckForPermaDeath()
	{
		// Any value but 1 skips the check, including the default 0 when the key is unset.
		if (PlayerPrefs.GetInt("PermaDeath", 0) != 1)
		{
			return;
		}
		foreach ((int, HeroDataRework, EntityController) partyPairing in PartyController.Instance.PartyPairingList)
		{
			// A pairing whose entity controller compares equal to null is removed by its index.
			// Unity's == also reports destroyed objects as null.
			if (partyPairing.Item3 == null)
			{
				PartyData.Instance.RemoveHeroFromParty(partyPairing.Item1, true);
			}
		}
	}

	public void LoadSpawn(CombatDifficulties difficulty)
	{
		StageData stageData = null;
		bool isEvent = false;
		Difficulty = difficulty;
		BossFight = false;
		// Stays -1 for stages that get no hero-themed waves. Normal4 to Normal7 set it to 0 to 3,
		// the index into each themed hero's StandardCombatWaves.
		int extraIndex = -1;
		switch (difficulty)
		{
		case CombatDifficulties.Normal1:
			stageData = Stage1;
			break;
		case CombatDifficulties.Normal2:
			stageData = Stage2;
			break;
		case CombatDifficulties.Normal3:
			stageData = Stage3_4;
			break;
		case CombatDifficulties.Normal4:
			stageData = Stage5_6;
			extraIndex = 0;
			break;
		case CombatDifficulties.Normal5:
			stageData = Stage7_8;
			extraIndex = 1;
			break;
		case CombatDifficulties.Normal6:
			stageData = Stage9_14;
			extraIndex = 2;
			break;
		case CombatDifficulties.Normal7:
			stageData = Stage15_20;
			extraIndex = 3;
			break;
		case CombatDifficulties.Elite:
			stageData = StageElite;
			break;
		case CombatDifficulties.Elite2:
			stageData = StageElite2;
			break;
		case CombatDifficulties.Elite3:
			stageData = StageElite3;
			break;
		case CombatDifficulties.Boss:
			BossFight = true;
			stageData = StageBoss;
			break;
		case CombatDifficulties.Event:
			isEvent = true;
			stageData = StageEvent;
			break;
		case CombatDifficulties.Event2:
			isEvent = true;
			stageData = StageEvent2;
			break;
		}
		// Waves are built in this order: forced start waves, then RandomWavesCount random picks,
		// then forced end waves.
		SpawnInfo = new StageSpawnInfo();
		foreach (TextAsset forcedWavesStart in stageData.ForcedWavesStart)
		{
			SpawnInfo.Waves.Add(ReadStageText(forcedWavesStart, isEvent));
		}
		// A copy, so removing picked assets leaves the stage's own list unchanged.
		List<TextAsset> list = new List<TextAsset>(stageData.RandomWaves);
		if (extraIndex >= 0)
		{
			// Adds one wave from each themed hero who is in the run's hero pool and has at least
			// one standard wave.
			IEnumerable<TextAsset> collection = from x in heroThemedLevels
				where HeroDataManager.Instance.RunHeroPool.Contains(x.heroID)
				where x.StandardCombatWaves.Count > 0
				select x.StandardCombatWaves.SafeIndex(extraIndex);
			list.AddRange(collection);
		}
		for (int i = 0; i < stageData.RandomWavesCount; i++)
		{
			// Each drawn asset is removed. With 3 stage waves plus 2 themed waves and
			// RandomWavesCount 2, two different assets are drawn from the 5.
			TextAsset item = list.Random();
			list.Remove(item);
			SpawnInfo.Waves.Add(ReadStageText(item, isEvent));
		}
		foreach (TextAsset forcedWavesEnd in stageData.ForcedWavesEnd)
		{
			SpawnInfo.Waves.Add(ReadStageText(forcedWavesEnd, isEvent));
		}
	}

	public void LoadThemedSpawn(MapNodeData nodeData)
	{
		// Layer 9 or below gives Elite, 10 to 14 gives Elite2, above 14 gives Elite3. For example,
		// layer 12 gives Elite2 and stage index 1.
		CombatDifficulties combatDifficulties = ((nodeData.Layer <= 9) ? CombatDifficulties.Elite : ((nodeData.Layer > 14) ? CombatDifficulties.Elite3 : CombatDifficulties.Elite2));
		EliteHeroInfo eliteHeroInfo = heroThemedLevels.Where((EliteHeroInfo x) => x.heroID == nodeData.HeroTheme).FirstOrDefault();
		// With no themed entry for the node's hero, the zone's generic elite stage is used
		// instead.
		if (eliteHeroInfo == null)
		{
			print("Themed not found");
			LoadSpawn(combatDifficulties);
			return;
		}
		int index;
		switch (combatDifficulties)
		{
		default:
			index = 0;
			break;
		case CombatDifficulties.Elite2:
			index = 1;
			break;
		case CombatDifficulties.Elite3:
			index = 2;
			break;
		}
		StageData stageData = eliteHeroInfo.stages.SafeIndex(index);
		bool flag = false;
		Difficulty = combatDifficulties;
		BossFight = false;
		SpawnInfo = new StageSpawnInfo();
		// Parsed with the node's hero theme, so "@" tokens become that hero's shadow prefab. On an
		// error the asset name is printed and the exception rethrown, and the waves added so far
		// stay in SpawnInfo.
		foreach (TextAsset item in stageData.GetStageConfiguration())
		{
			try
			{
				SpawnInfo.Waves.Add(ReadStageText(item, flag, nodeData.HeroTheme));
			}
			catch (Exception ex)
			{
				print("Error on " + item.name + ": " + ex);
				throw;
			}
		}
	}

	public void LoadBossSpawn()
	{
		StageData stageBoss = StageBoss;
		Difficulty = CombatDifficulties.Boss;
		BossFight = true;
		// Each random wave comes from a different run-pool hero, taken from the RandomWaves of
		// that hero's stage index 2. The boss stage's forced end waves follow, and its forced
		// start waves are not used.
		List<string> possibleHeroWaves = HeroDataManager.Instance.RunHeroPool;
		List<EliteHeroInfo> list = heroThemedLevels.Where((EliteHeroInfo x) => possibleHeroWaves.Contains(x.heroID)).ToList();
		SpawnInfo = new StageSpawnInfo();
		for (int i = 0; i < stageBoss.RandomWavesCount; i++)
		{
			EliteHeroInfo item = list.Random();
			list.Remove(item);
			TextAsset textAsset = (from x in item.stages.SafeIndex(2).RandomWaves
				select x).Random();
			SpawnInfo.Waves.Add(ReadStageText(textAsset, isEvent: false, item.heroID));
		}
		foreach (TextAsset forcedWavesEnd in stageBoss.ForcedWavesEnd)
		{
			SpawnInfo.Waves.Add(ReadStageText(forcedWavesEnd, isEvent: false));
		}
	}

	/// <summary>
	/// The first section has lines of the form "key: parts joined by &amp;". It ends at the first
	/// line that does not split into exactly two parts on ':'. That same line is the first one the
	/// layout loop reads.
	/// </summary>
	public List<Cluster> ReadStageText(TextAsset textAsset, bool isEvent, string themeHero = "")
	{
		string text = textAsset.text;
		Dictionary<string, Cluster> dictionary = new Dictionary<string, Cluster>();
		string[] array = text.Split('\n');
		int i;
		for (i = 0; i < array.Length; i++)
		{
			string[] array2 = array[i].Split(':');
			if (array2.Length != 2)
			{
				break;
			}
			Cluster cluster = new Cluster();
			// "*" or "+" anywhere in the key part sets the flag. The key keeps only letters, so
			// "a*" and "a" give the same key, and Dictionary.Add throws on a repeated key.
			if (array2[0].Contains("*"))
			{
				cluster.HideSpawn = true;
			}
			if (array2[0].Contains("+"))
			{
				cluster.PlusSign = true;
			}
			string key = Regex.Replace(array2[0], "[^a-zA-Z]", "");
			dictionary.Add(key, cluster);
			string[] array3 = RemoveSpaces(array2[1]).Split('&');
			foreach (string s in array3)
			{
				int num = 0;
				Health health = null;
				// Within a part, a number sets the count, "@" picks the theme hero's shadow
				// prefab, and letters look up the normal or event dictionary. The last match of
				// each kind wins. For example, "2 sk" becomes "2sk": count 2, then enemy "sk", so
				// the cluster gets two entries.
				Match match = Regex.Match(s, "\\d+|\\@|[a-zA-Z]+");
				while (match.Success)
				{
					string value = match.Value;
					if (int.TryParse(value, out var result2))
					{
						num = result2;
					}
					else if (value == "@")
					{
						HeroDataRework heroByID = HeroDataManager.Instance.GetHeroByID(themeHero);
						if (heroByID)
						{
							health = heroByID.ShadowHeroPrefab;
						}
					}
					else if (!isEvent)
					{
						if (enemyDictionary.TryGetValue(value, out var value2))
						{
							health = value2;
						}
					}
					else if (enemyDictionaryEvent.TryGetValue(value, out var value3))
					{
						health = value3;
					}
					match = match.NextMatch();
				}
				// A part with no number, or with no enemy found, adds nothing.
				if (health)
				{
					for (int k = 0; k < num; k++)
					{
						cluster.Enemies.Add(health);
					}
				}
			}
		}
		// Random.Range with int bounds gives 0 to 3. Outside boss fights, 3 swaps the top and
		// bottom rows and 2 swaps the left and right columns.
		int num2 = UnityEngine.Random.Range(0, 4);
		for (; i < array.Length; i++)
		{
			string[] array4 = array[i].Split('/');
			// Any line without exactly three '/' parts is skipped, including blank lines.
			if (array4.Length != 3)
			{
				continue;
			}
			// One Y per layout row. spawnYIndex persists between calls, so a new file's first row
			// continues from where the last parse stopped rather than from Top.
			SpawnY spawnY = NextY();
			if (!BossFight && (num2 == 3 || num2 == 4) && spawnY == SpawnY.Top)
			{
				spawnY = SpawnY.Bot;
			}
			else if (!BossFight && (num2 == 3 || num2 == 4) && spawnY == SpawnY.Bot)
			{
				spawnY = SpawnY.Top;
			}
			string[] array5 = array4;
			foreach (string input in array5)
			{
				string key2 = Regex.Replace(input, "[^a-zA-Z]", "");
				// Each row takes exactly three X values from a cycle of three, so the names always
				// fall Left, Mid, Right before any mirroring.
				SpawnX spawnX = NextX();
				if (!BossFight)
				{
					if (num2 == 2 || num2 == 4)
					{
						if (spawnX == SpawnX.Left)
						{
							spawnX = SpawnX.Right;
						}
						else if (spawnX == SpawnX.Right)
						{
							spawnX = SpawnX.Left;
						}
					}
				}
				// An unknown name still uses up its position. A cluster named more than once gets
				// several spawn points.
				if (dictionary.TryGetValue(key2, out var value4))
				{
					value4.SpawnPointID.Add(new SpawnLocations(spawnX, spawnY));
				}
			}
		}
		List<Cluster> list = new List<Cluster>();
		foreach (KeyValuePair<string, Cluster> item in dictionary)
		{
			list.Add(item.Value);
		}
		return list;
	}

	private void ResetRun()
	{
		AchievementManager.Instance.TriggerResetRun();
		Synergies.SynergyManager.Instance.Clear();
		MapProgress.Instance.Clear();
		ShopData.Instance.SetUp();
		BagData.Instance.SetUp(true);
		PartyData.Instance.SetUp();
		ItemManager.Instance.Clear();
		DreekProgressController.SetInitialized(false);
	}

	public void ForceBuildEnemyDictionary()
	{
		BuildEnemyDictionary();
	}

	private void BuildEnemyDictionary()
	{
		enemyDictionary = new Dictionary<string, Health>();
		enemyDictionaryEvent = new Dictionary<string, Health>();
		// On keys repeated across entries, the first entry wins in both dictionaries.
		foreach (EnemyKeyPair item in enemySheet)
		{
			foreach (string key in item.Keys)
			{
				if (!enemyDictionary.TryGetValue(key, out var _))
				{
					enemyDictionary.Add(key, item.Enemy);
				}
			}
		}
		foreach (EnemyKeyPair item2 in EventEnemySheet)
		{
			foreach (string key2 in item2.Keys)
			{
				if (!enemyDictionaryEvent.TryGetValue(key2, out var _))
				{
					enemyDictionaryEvent.Add(key2, item2.Enemy);
				}
			}
		}
	}

	public List<EntityController> GetStageNanas()
	{
		// Returns the EntityController of each sheet entry that has any of these four keys.
		return (from x in enemySheet
			where x.Keys.Contains("mn") || x.Keys.Contains("rn") || x.Keys.Contains("cn") || x.Keys.Contains("tn")
			select x).Select((EnemyKeyPair x) => x.Enemy.GetComponent<EntityController>()).ToList();
	}

	private string RemoveSpaces(string str)
	{
		// Only spaces and Environment.NewLine are removed, not tabs or a lone '\n'.
		return str.Replace(" ", string.Empty).Replace(Environment.NewLine, string.Empty);
	}

	private SpawnX NextX()
	{
		// Returns the current slot, then advances and wraps to 0 after the third.
		SpawnX result = spawnXs[spawnXIndex];
		spawnXIndex++;
		if (spawnXs.Length == spawnXIndex)
		{
			spawnXIndex = 0;
		}
		return result;
	}

	private SpawnY NextY()
	{
		SpawnY result = spawnYs[spawnYIndex];
		spawnYIndex++;
		if (spawnYs.Length == spawnYIndex)
		{
			spawnYIndex = 0;
		}
		return result;
	}

	public int GetCombatNodeType()
	{
		// 0 for normal fights, 1 for elite, 2 for boss, and -1 for every other difficulty,
		// including events.
		return Difficulty switch
		{
			CombatDifficulties.Normal1 => 0, 
			CombatDifficulties.Normal2 => 0, 
			CombatDifficulties.Normal3 => 0, 
			CombatDifficulties.Normal4 => 0, 
			CombatDifficulties.Normal5 => 0, 
			CombatDifficulties.Normal6 => 0, 
			CombatDifficulties.Normal7 => 0, 
			CombatDifficulties.Elite => 1, 
			CombatDifficulties.Elite2 => 1, 
			CombatDifficulties.Elite3 => 1, 
			CombatDifficulties.Boss => 2, 
			_ => -1, 
		};
	}
}
