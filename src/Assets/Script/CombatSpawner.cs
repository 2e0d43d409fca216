/*
 * Runs a stage's combat from first wave to victory. On start it reads the stage's spawn info from
 * the combat manager and walks its waves one at a time. Each wave waits a set delay, fires its
 * start event, then starts every cluster at once; each cluster shows markers before its enemies
 * appear. A wave ends when the counters of scheduled and extra enemies reach zero, or when a boss
 * call forces it. After the last wave, unless the combat was lost, the arena is completed, rewards
 * are granted, the end screen is built and the game is saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Audio;
using Data;
using BRAVETOR.Levels;
using Lean.Localization;
using UnityEngine;
using UnityEngine.Serialization;

public class CombatSpawner : MonoBehaviour
{
    /// <summary>
    /// Instance bounds used by ClampToScreen and IsOnScreen; they can differ from the fixed static
    /// copy below if edited in the inspector.
    /// </summary>
    public Vector2 ScreenBounds = new Vector2(9.5f, 5);
    /// <summary>
    /// Distance from the centre for a Left, Right, Top or Bot spawn point; a Right/Bot point sits
    /// at (7.5, -3.5) by default.
    /// </summary>
    [FormerlySerializedAs("spawnOffset")] public Vector2 SpawnOffset = new Vector2(7.5f, 3.5f);
    
    /// <summary>
    /// Seconds each wave waits before firing OnStartWave and starting its clusters.
    /// </summary>
    [SerializeField] private float alertDuration;
    [SerializeField] private Color spawnColor;
    [SerializeField] private FadeAndDie spawnFX;
    [SerializeField] private AudioClip spawnSFX;
    [SerializeField] private StageDisplay stageDisplay;

    public List<string> BonusRewards = new List<string>();
    /// <summary>
    /// Read by CompleteArena, which lists each entry's bonus gold on the end screen and then clears
    /// the list.
    /// </summary>
    public List<ItemMetaPigbank> piggybanks = new List<ItemMetaPigbank>();
    /// <summary>
    /// Set in Awake with no duplicate check, so the last spawner to wake is the one referenced.
    /// </summary>
    public static CombatSpawner Instance;
    /// <summary>
    /// Fixed bounds for ClampToScreenStatic, which cannot reach the instance field.
    /// </summary>
    private static Vector2 screenBounds = new Vector2(9.5f, 5);

    public Action OnStartWave;
    public Action OnEndWave;
    public Action OnCombatEnd;
    public Action OnBeforeCombatEnd;
    /// <summary>
    /// Static, so listeners get every enemy spawned by any spawner, right after its team is set and
    /// before its marker activates.
    /// </summary>
    public static Action<EntityController> OnEnemySpawn;

    [SerializeField] private AttributeController attributeControllerNana;
    [SerializeField] private AttributeController attributeControllerHero;
    [SerializeField] private AttributeController attributeControllerMiniboss;

    /// <summary>
    /// Seconds a cluster's markers show before its first enemy appears, then the gap between
    /// enemies within that cluster.
    /// </summary>
    private const float IntervalAlert = 1.75f;
    private const float IntervalBetweenSpawn = 0.1f;

    private CombatDifficulties difficulty;
    private StageSpawnInfo spawnInfo;

    /// <summary>
    /// One-based number of the wave in progress, 0 before the first; reported with maxIndex by
    /// GetWaveProgress.
    /// </summary>
    private int currentIndex = 0;
    /// <summary>
    /// Enemies of the current wave still alive. It is preset to the wave's full count before
    /// spawning, so the end-of-wave wait cannot pass while clusters are still in their alert delay.
    /// </summary>
    private int enemyCount = 0;
    /// <summary>
    /// Enemies registered through AddEnemy; they hold the wave open until they die too.
    /// </summary>
    private int extraEnemyCount = 0;
    private int maxIndex;

    /// <summary>
    /// Raised when a plus-sign cluster spawns its first hero-tagged enemy; the next
    /// GetAttributeController(true) call returns the miniboss controller and clears it.
    /// </summary>
    private bool nextToAskIsMiniboss = false;
    /// <summary>
    /// Set by BossEndWave to break the current wave's wait; reset once that wave ends.
    /// </summary>
    private bool waveEnder = false;

    private void Awake()
    {
        Instance = this;
        // Without a combat manager the difficulty keeps its default value.
        if (CombatManager.Instance != false)
            difficulty = CombatManager.Instance.Difficulty;
    }

    private void Start()
    {
        spawnInfo = CombatManager.GetInstance().SpawnInfo;
        // Both outcome flags are cleared up front, since CompleteArena only runs if the defeat
        // flag is still false after the last wave.
        CombatManager.GetInstance().CombatVictory = false;
        CombatManager.GetInstance().CombatDefeat = false;

        // Level 1 when the difficulty manager reports a difficulty above 0. With no manager the
        // null-conditional comparison is false, giving level 0.
        attributeControllerNana.SetLevel(DifficultyManager.Instance?.Difficulty > 0 ? 1 : 0);
        attributeControllerHero.SetLevel(DifficultyManager.Instance?.Difficulty > 0 ? 1 : 0);
        attributeControllerMiniboss.SetLevel(2);

        StartCoroutine(StartNextWave(spawnInfo));
    }

    /// <summary>
    /// Clamps each axis into plus or minus ScreenBounds; with the defaults, (12, -7) becomes (9.5,
    /// -5).
    /// </summary>
    public Vector2 ClampToScreen(Vector2 position)
    {
        float x = Mathf.Clamp(position.x, -ScreenBounds.x, ScreenBounds.x);
        float y = Mathf.Clamp(position.y, -ScreenBounds.y, ScreenBounds.y);

        return new Vector2(x, y);
    }

    /// <summary>
    /// Same clamp against the static bounds, for callers without a spawner instance.
    /// </summary>
    public static Vector2 ClampToScreenStatic(Vector2 position)
    {
        float x = Mathf.Clamp(position.x, -screenBounds.x, screenBounds.x);
        float y = Mathf.Clamp(position.y, -screenBounds.y, screenBounds.y);
        return new Vector2(x, y);
    }

    /// <summary>
    /// Bounds are inclusive, so a point at exactly x = 9.5 counts as on screen.
    /// </summary>
    public bool IsOnScreen(Vector2 position)
    {
        if (position.x < -ScreenBounds.x || position.x > ScreenBounds.x)
        {
            return false;
        }

        if (position.y < -ScreenBounds.y || position.y > ScreenBounds.y)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns (wave number, wave total), for example (2, 5) during the second of five waves.
    /// </summary>
    public (int current, int maximum) GetWaveProgress()
    {
        return (currentIndex, maxIndex);
    }

    /// <summary>
    /// Runs one wave and finishes only when it is over; StartNextWave yields on it.
    /// </summary>
    private IEnumerator SpawnWavesRoutine(List<Cluster> wave)
    {
        yield return new WaitForSeconds(alertDuration);
        
        OnStartWave?.Invoke();

        foreach (var cluster in wave)
        {
            // Clusters are started, not awaited, so all of a wave's clusters spawn in parallel.
            StartCoroutine(SpawnCluster(cluster));
        }

        // The test is > 0, so the wait also ends if the counters drop below zero.
        while (enemyCount + extraEnemyCount > 0 && waveEnder == false)
            yield return null;

        // Cleared here so a forced end does not also end the next wave at once.
        waveEnder = false;
    }

    /// <summary>
    /// Forces the wave in progress to end even with enemies alive, while clusters still spawning
    /// keep going. Also reachable from the inspector context menu.
    /// </summary>
    [ContextMenu("End Wave")]
    public void BossEndWave()
    {
        waveEnder = true;
    }

    /// <summary>
    /// Picks one of the cluster's spawn points at random and maps it to a position. A Left/Top
    /// point gives (-7.5, 3.5) with the default offset, and any other X or Y value keeps that axis
    /// at 0. The cluster needs at least one spawn point for the index lookup to succeed.
    /// </summary>
    private Vector2 GetClusterPosition(Cluster cluster)
    {
        var spawnLocations = cluster.SpawnPointID;
        var spawnPoint = spawnLocations[UnityEngine.Random.Range(0, spawnLocations.Count)];

        Vector2 finalPos = new Vector2(0, 0);
        finalPos.x = spawnPoint.X switch
        {
            SpawnX.Left => -SpawnOffset.x,
            SpawnX.Right => SpawnOffset.x,
            _ => finalPos.x
        };

        finalPos.y = spawnPoint.Y switch
        {
            SpawnY.Top => SpawnOffset.y,
            SpawnY.Bot => -SpawnOffset.y,
            _ => finalPos.y
        };

        return finalPos;
    }

    /// <summary>
    /// Shows one marker per enemy near the cluster position and waits IntervalAlert. It then spawns
    /// the enemies in order on their markers, IntervalBetweenSpawn apart.
    /// </summary>
    private IEnumerator SpawnCluster(Cluster cluster)
    {
        var clusterPosition = GetClusterPosition(cluster);
        var spawnPoints = new List<FadeAndDie>();

        foreach (var enemy in cluster.Enemies)
        {
            // Each marker is offset by a random point within one unit of the cluster position.
            var posOffset = clusterPosition + UnityEngine.Random.insideUnitCircle;
            var point = Instantiate(spawnFX, posOffset, Quaternion.identity);
            // Hidden clusters get fully transparent markers and, further down, no spawn sound.
            point.SetUp(cluster.HideSpawn ? Color.clear : spawnColor, true);
            spawnPoints.Add(point);
        }

        yield return new WaitForSeconds(IntervalAlert);

        var thereCanBeOnlyOne = cluster.PlusSign;

        for (var index = 0; index < cluster.Enemies.Count; index++)
        {
            var enemy = cluster.Enemies[index];

            // Checked on the prefab before instantiating it. Only the first hero-tagged enemy of a
            // plus-sign cluster raises the miniboss flag.
            if (thereCanBeOnlyOne && enemy.GetComponent<EntityController>().IsOfTag("hero"))
            {
                thereCanBeOnlyOne = false;
                nextToAskIsMiniboss = true;
            }

            // Enemy i takes marker i's position, so markers and enemies pair by index.
            var spawnedEnemy = Instantiate(enemy, spawnPoints[index].transform.position, Quaternion.identity);
            var entityController = spawnedEnemy.GetComponent<EntityController>();
            entityController.SetTeam(2, true);
            entityController.DefinePartyDataPosition(-1);
            // Each death lowers the wave counter that SpawnWavesRoutine waits on.
            spawnedEnemy.OnDiedEvent += _ => { enemyCount--; };
            OnEnemySpawn?.Invoke(entityController);
            spawnPoints[index].Activate(0f, 1f);
            if (!cluster.HideSpawn)
                SoundManager.Play(spawnSFX, 0.7f * AudioVolumes.EffectVolume);
            yield return new WaitForSeconds(IntervalBetweenSpawn);
        }
    }

    /// <summary>
    /// Non-hero requests get the Nana controller. A hero request gets the miniboss controller once
    /// after the flag is raised, otherwise the hero controller. Start sets the levels: hero and
    /// Nana 0 or 1, miniboss 2.
    /// </summary>
    public AttributeController GetAttributeController(bool isHero)
    {
        if (isHero == false)
            return attributeControllerNana;
        else if (nextToAskIsMiniboss != false)
        {
            nextToAskIsMiniboss = false;
            return attributeControllerMiniboss;
        }
        return attributeControllerHero;
    }

    /// <summary>
    /// Lets enemies spawned outside the clusters hold the current wave open until they die.
    /// </summary>
    public void AddEnemy(EntityController newEnemy)
    {
        extraEnemyCount++;
        newEnemy.GetComponent<Health>().OnDiedEvent+= _ => { extraEnemyCount--; };
    }

    /// <summary>
    /// Runs every wave of the stage in order and completes the arena after the last one, unless the
    /// combat was lost. A stage with no waves stops at once and never completes the arena.
    /// </summary>
    public IEnumerator StartNextWave(StageSpawnInfo stage)
    {
        var waves = stage.GetWaves();
        maxIndex = waves.Count;
        if (waves.Count == 0)
            yield break;

        for (int index = 0; index < waves.Count; index++)
        {
            currentIndex = index + 1;
            var wave = waves[index];
            // The display gets the zero-based index, unlike currentIndex.
            stageDisplay.SetWaveText(index, waves.Count, difficulty);

            // Set before the wave coroutine starts; see the enemyCount field.
            enemyCount = EnemyCount(wave);
            yield return StartCoroutine(SpawnWavesRoutine(wave));
            // Fired after each wave, including the last, before the arena is completed.
            OnEndWave?.Invoke();
        }

        if (CombatManager.GetInstance().CombatDefeat == false)
            CompleteArena();
    }

    /// <summary>
    /// Sums enemies over the wave's clusters: clusters of 3 and 2 give 5.
    /// </summary>
    private int EnemyCount(List<Cluster> wave)
    {
        int enemyCount = 0;
        foreach (var cluster in wave)
        {
            enemyCount += cluster.Enemies.Count;
        }
        return enemyCount;
    }

    /// <summary>
    /// True for the three elite tiers and for Boss; IsElite below leaves out Boss.
    /// </summary>
    public bool IsEliteOrBoss()
    {
        return difficulty == CombatDifficulties.Elite ||
               difficulty == CombatDifficulties.Elite2 ||
               difficulty == CombatDifficulties.Elite3 ||
               difficulty == CombatDifficulties.Boss;
    }

    public bool IsElite()
    {
        return difficulty == CombatDifficulties.Elite ||
               difficulty == CombatDifficulties.Elite2 ||
               difficulty == CombatDifficulties.Elite3;
    }

    public bool IsBoss()
    {
        return difficulty == CombatDifficulties.Boss;
    }

    /// <summary>
    /// Grants the victory and builds the end screen. Map progress is completed first, before any
    /// check. A missing combat manager or shop data stops it there, with no gold and no victory
    /// flag; a missing stage display skips the end screen and the save.
    /// </summary>
    private void CompleteArena()
    {
        MapProgress.Instance.CompleteNode();
        if (!CombatManager.GetInstance()) return;

        if (!ShopData.Instance) return;

        // Fired before the gold is computed or the victory flag is set.
        OnBeforeCombatEnd?.Invoke();
        int gold = GoldPerCombatLayer.Instance.GetGoldUsingDificulty(difficulty);
        EndCombatToken.Instance.RewardMVP();

        ShopData.Instance.ChangeGold(gold, true);
        CombatManager.GetInstance().CombatVictory = true;
        AchievementManager.Instance?.TriggerLevelComplete(true);
        if (CombatManager.GetInstance().BossFight) AchievementManager.Instance?.TriggerDefeatBoss();
        OnCombatEnd?.Invoke();

        // Returning here also skips the final save.
        if (!stageDisplay) return;

        GameObject endCombatScreen =
            Instantiate(EndGameDisplay.Instance.GetEndLevelScreenPrefab(), new Vector3(0f, 0f, 0f),
                Quaternion.identity);
        var endDisplay = endCombatScreen.GetComponent<EndCombatHudController>();
        endDisplay.Setup();
        if (CombatManager.GetInstance().BossFight)
        {
            // Only when the saved "JustKingRun" preference is 1 does a boss win mark that run's
            // victory, trigger the king sprite change and save the heroes' sprites.
            if(PlayerPrefs.GetInt("JustKingRun", 0) == 1){
                FunStuffProgression.JustKingRunVictory = true;
                SetKingJKJKSprite();
                ProgressManager.Instance?.SaveLastHeroesSprites();
            }
            endDisplay.SetTitleAsEndGame();
        }
        else
        {
            // Non-boss wins list gold, piggy bank bonuses and item rewards.
            endDisplay.SetTitleAsVictory();
            endDisplay.SetIncomeGold(gold);
            foreach (var pigbank in piggybanks)
            {
                endDisplay.SetIncomeGoldFromItem(pigbank.bonusGold, pigbank.itemData.Sprite, pigbank.itemData.Name);
            }

            // Cleared so these entries are not listed again after the next combat.
            piggybanks.Clear();

            if (difficulty == CombatDifficulties.Elite || difficulty == CombatDifficulties.Elite2 ||
                difficulty == CombatDifficulties.Elite3)
            {
                // Elite wins add a copy of item "118"; it is listed only if the bag accepts it.
                var greenBook = Instantiate(ItemManager.Instance.GetItemByID("118"), BagData.Instance.ItemHolder);
                if (ItemManager.Instance.PutItemInBag(greenBook) != false)
                    endDisplay.SetIncomeItem(greenBook);
            }

            if (difficulty == CombatDifficulties.Event || difficulty == CombatDifficulties.Event2)
            {
                // Event wins roll four random event items, each listed only if it fits in the bag.
                for (int i = 0; i < 4; i++)
                {
                    var item = Instantiate(ItemManager.Instance.GetRandomEventItem(), BagData.Instance.ItemHolder);
                    if (ItemManager.Instance.PutItemInBag(item) != false)
                        endDisplay.SetIncomeItem(item);
                }
            }

            // Queued reward items are listed only when SendItemToBag succeeds.
            foreach (var item in BagData.Instance.RewardItems)
            {
                if (BagData.Instance.SendItemToBag(item) != false)
                    endDisplay.SetIncomeItem(item);
            }

            if (DreekGodScore.Instance != false)
                endDisplay.SetIncomeTrophy(ProgressManager.Instance.lastTrophyTo);
        }
        
        // Reached by both boss and normal wins that got past the stage display check.
        WickedSaveManager.Instance?.SaveAll();
    }
    
    /// <summary>
    /// Triggers the king sprite changer found under the king's hero data. It stops quietly if the
    /// king, its hero data reference, the save permission or the changer is missing.
    /// </summary>
    private void SetKingJKJKSprite()
    {
        if(KingController.Instance && KingController.Instance.TryGetComponent(out HeroDataRef controller)){
            if(!controller.CanSaveData || !controller.HeroData)
                return;
            
            KingSpriteChangerShop spriteChanger = controller.HeroData.GetComponentInChildren<KingSpriteChangerShop>();
            if(!spriteChanger)
                return;
            spriteChanger.Trigger();
        }
    }
}
