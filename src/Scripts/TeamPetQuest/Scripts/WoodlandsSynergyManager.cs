/*
 * Singleton that runs a clue-collecting quest. At start it spawns the tree stump and schedules the
 * first clue. Each UpdateQuest upgrades the stump and schedules another clue while the stump
 * reports more stages remain. Clues appear near one of four corners, drawn without repeats until
 * all four are used. They are launched as stationary pickups carrying the pick-up effects and
 * targeting the nearest pet.
 */
#pragma warning disable 0649

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WoodlandsSynergyManager : MonoBehaviour
{
    [SerializeField] private int cluesToFind = 6;
    [SerializeField] private float clueSpawnDelay = 5f;
    [SerializeField] private DummyProjectile cluePickUp;
    [SerializeField] private WoodlandsTreeStump woodlandsTreeStump;
    [SerializeField] private List<EffectBase> pickUpEffects = new List<EffectBase>();

    public static WoodlandsSynergyManager Instance;
    private int cluesFound;
    /// <summary>
    /// Corners left in the current round: 0 keeps the offset, 1 flips x, 2 flips y, 3 flips both.
    /// </summary>
    private List<int> positions = new List<int> { 0, 1, 2, 3 };
    private int lastPos;

    private EntityController entity;
    private AttributeController attributeController;

    private void Awake()
    {
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        entity = gameObject.GetComponentPlugged<EntityController>();
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    private void Start()
    {
        woodlandsTreeStump = Instantiate(woodlandsTreeStump, Vector3.up, Quaternion.identity);
        woodlandsTreeStump.gameObject.SetActive(true);
        
        StartCoroutine(SpawnNextClue());
    }

    public void UpdateQuest()
    {
        var completed = woodlandsTreeStump.Upgrade();
        if (completed)
            StartCoroutine(SpawnNextClue());
    }

    private IEnumerator SpawnNextClue()
    {
        // Counts spawn calls rather than pickups. With cluesToFind at 6, calls one to six spawn a
        // clue and the seventh stops.
        cluesFound++;
        if (cluesFound > cluesToFind)
            yield break;
        yield return new WaitForSeconds(clueSpawnDelay);

        // Corner 0 is the spawn offset reduced by 2 on each axis.
        Vector2 spawnPosition = CombatSpawner.Instance.SpawnOffset - new Vector2(2f,2f);

        if (positions.IsEmpty())
        {
            positions = new List<int> { 0, 1, 2, 3 };
            // The refilled round leaves out the last corner, so the same corner never appears
            // twice in a row; that round then has three corners.
            positions.Remove(lastPos);
        }

        var pos = positions.Random();
        lastPos = pos;
        positions.Remove(pos);
        
        switch (pos)
        {
            case 1:
                spawnPosition.x *= -1;
                break;
            case 2:
                spawnPosition.y *= -1;
                break;
            case 3:
                spawnPosition.x *= -1;
                spawnPosition.y *= -1;
                break;
        }

        // Adds a random jitter of up to 1 unit in any direction.
        spawnPosition += Random.insideUnitCircle;
        
        var clue = Instantiate(cluePickUp, spawnPosition, Quaternion.identity);
        clue.gameObject.SetActive(true);

        // The effects take the manager's attributes before being handed to the clue.
        pickUpEffects.ForEach(x => x.LoadAttributes(attributeController));
        clue.Launch(Vector3.zero, entity, pickUpEffects, new NoMove(),
            new SingleTargeterTagged(TargetType.Nearest, new List<string> {"pet"},true));
    }
}
