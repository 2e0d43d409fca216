/*
 * Spawns the party in the scene from PartyData's roster: the king from slot 4 first, then heroes
 * from slots 0 to 3 placed on the king's formation points. Each spawned hero copies tags,
 * attributes, level and item skills from its roster entry, is linked back to that entry and is
 * announced through OnHeroSpawn. PartyPairingList maps each non-king slot to its roster data and
 * spawned entity.
 */
using BRAVETOR.Utilities;
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class PartyController : MonoBehaviour
{
    [SerializeField] private List<GameObject> initOnKing = new List<GameObject>();
    public List<(int, HeroDataRework, EntityController)> PartyPairingList = new List<(int, HeroDataRework, EntityController)>();
    public Action<EntityController> OnHeroSpawn;
    private PartyFormation partyFormation;
    public static PartyController Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // The roster must hold at least five slots with the king at index 4, as PartyData.SetUp
        // and its loader produce.
        var partyData = PartyData.Instance.HeroesRework;
        for (int i = 0; i < 4; i++)
            if (partyData[i] != null)
                if (partyData[i].cyclopsItemUpgrade)
                    partyData[i].cyclopsItemUpgrade.Activate();
        // The king spawns first because the formation comes from it. Until then GetSpawnPosition
        // returns Vector3.zero, so the king itself appears at the origin.
        var king = SpawnHeroAtPosition(4, partyData[4]);
        partyFormation = king.gameObject.GetComponentPlugged<PartyFormation>();
        foreach (GameObject item in initOnKing)
        {
            var i = Instantiate(item, king.transform.position, Quaternion.identity, king.transform);
            i.SetActive(true);
        }
        for (int i = 0; i < 4; i++)
            if (partyData[i] != null)
                SpawnHeroAtPosition(i, partyData[i]);
    }

    public EntityController SpawnHeroAtPosition(int position, HeroDataRework heroData)
    {
        var spawnPosition = GetSpawnPosition(position);
        var dir3 = HelperExtras.GetNormalizedCircularPosition(90f * position);
        var hero = Instantiate(heroData.HeroPrefab, spawnPosition, Quaternion.identity);
        hero.IsHero = true;
        
        var com = hero.GetComponent<EntityController>();
        com.SetTeam(1, true);
        com.DefinePartyDataPosition(position);
        // A new list, so tag changes on the spawned hero don't alter the roster entry's tags.
        com.Tags = new List<string>(heroData.GetComponent<EntityController>().Tags); 

        if (position != 4)
        {
            // An entry for the same roster hero is replaced rather than added again, so a
            // respawned hero keeps a single pairing.
            var idx = PartyPairingList.FindIndex(partyPos => partyPos.Item2 == heroData);
            if (idx == -1)  
                PartyPairingList.Add((position, heroData, com));
            else
                PartyPairingList[idx] = (position, heroData, com);
        }

        var att = hero.GetComponent<AttributeController>();
        att.CloneAttributes(heroData.GetComponent<AttributeController>(), 1f);
        // Roster level minus one, the same offset PartyData's loader uses.
        att.SetLevel(heroData.Level - 1);

        var dataRef = hero.GetComponent<HeroDataRef>();
        dataRef.HeroData = heroData;
        dataRef.CanSaveData = true;

        PointFollowerMovement pointFollower = hero.GetComponentInChildren<PointFollowerMovement>();
        if (pointFollower)
        {
            pointFollower.SetTarget(partyFormation.Formation[position]);
        }

        // Each equipped item's skill object, if it has one, is created as an active child of the
        // spawned hero.
        foreach (ItemData i in heroData.Items)
        {
            if (i)
            {
                GameObject ic = i.GetSkill();
                if (ic)
                {
                    Instantiate(ic, com.transform).gameObject.SetActive(true);
                }
            }
        }

        OnHeroSpawn?.Invoke(com);

        return com;
    }

    private Vector3 GetSpawnPosition(int position)
    {
        // With no formation yet, or a position outside it, the spawn point falls back to the
        // origin.
        if (!partyFormation || position < 0 || position >= partyFormation.Formation.Length)
            return Vector3.zero;
        return partyFormation.Formation[position].transform.position;
    }

    public Transform GetFollowPoint(int position)
    {
        return partyFormation.Formation[position];
    }
}
