/*
 * Picks one wave at random, with equal chances, from a slot's possible waves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WaveSlot
{
    public List<WaveData> PossibleWaves;

    public WaveData GetRandom()
    {
        // An empty list returns null instead of indexing.
        if (PossibleWaves.Count == 0)
        {
            return null;
        }

        return PossibleWaves[UnityEngine.Random.Range(0, PossibleWaves.Count)];
    }
}
