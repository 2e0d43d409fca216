/*
 * Singleton that keeps one bonfire from the serialized list lit. Start lights a random one and
 * subscribes to the spawner's wave-end event. On each wave end, the current bonfire goes out and a
 * random unlit one lights a second later. Other scripts use the query methods to find the lit
 * bonfire and pick a different one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BonfireManager : MonoBehaviour
{
    public static BonfireManager Instance;
    public BonfireBehaviour[] Bonfires;
    private BonfireBehaviour activeBonfire;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        CombatSpawner.Instance.OnEndWave += ChangeBonfire;
        // Bonfires must be non-empty; the integer Random.Range excludes its max, so the index runs
        // from 0 to Length - 1.
        activeBonfire = Bonfires[Random.Range(0, Bonfires.Length)];
        activeBonfire?.TurnOn();
    }

    [ContextMenu("ChangeBonfire")]
    private void ChangeBonfire()
    {
        // The next bonfire is picked while the current one is still lit, so it is drawn only from
        // the others.
        BonfireBehaviour nextBonfire = Bonfires.Where(a => !a.IsLit).Random();
        activeBonfire?.TurnOff();
        activeBonfire = nextBonfire;
        // activeBonfire is reassigned at once but lit only after the delay; the coroutine reads
        // the field when it resumes, so a second call within that second changes which bonfire it
        // lights.
        StartCoroutine(DelayedTurnOn());
    }

    private IEnumerator DelayedTurnOn()
    {
        yield return new WaitForSeconds(1f);
        activeBonfire?.TurnOn();
    }

    public void TurnAllOff()
    {
        foreach (BonfireBehaviour bonfire in Bonfires)
        {
            bonfire.TurnOff();
        }
    }

    public void TurnAllOn()
    {
        foreach (BonfireBehaviour bonfire in Bonfires)
        {
            bonfire.TurnOn();
        }
    }

    public void TurnAnyOn() => Bonfires.Random().TurnOn();

    public (BonfireBehaviour, BonfireBehaviour) GetBonfires()
    {
        var litBonfire = GetLitBonfire();
        if (!litBonfire)
        {
            litBonfire = Bonfires.Random();
        }
        // If none is lit, a random bonfire stands in as the first element, and the second is drawn
        // from the rest.
        return (litBonfire, GetOtherBonfire(litBonfire));
    }

    public BonfireBehaviour GetLitBonfire() => Bonfires.FirstOrDefault(a => a.IsLit);

    public BonfireBehaviour GetOtherBonfire(BonfireBehaviour excludedBonfire)
    {
        if (excludedBonfire)
        {
            return Bonfires.Where(a => a != excludedBonfire).Random();
        }
        return Bonfires.Random();
    }
}
