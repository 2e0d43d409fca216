/*
 * Builds the ordered list of wave assets for a stage as a Unity asset. The list holds every forced
 * start wave in order, then RandomWavesCount draws from RandomWaves, then every forced end wave in
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "New Stage Data", menuName = "Waves/Stage Data", order = 1)]
public class StageData : ScriptableObject
{
    [FormerlySerializedAs("forcedWavesStart")]
    public List<TextAsset> ForcedWavesStart = new List<TextAsset>();

    [FormerlySerializedAs("randomWavesCount")]
    public int RandomWavesCount;

    [FormerlySerializedAs("randomWaves")]
    public List<TextAsset> RandomWaves = new List<TextAsset>();

    [FormerlySerializedAs("forcedWavesEnd")]
    public List<TextAsset> ForcedWavesEnd = new List<TextAsset>();

    public List<TextAsset> GetStageConfiguration()
    {
        var textAssets = new List<TextAsset>();
        textAssets.AddRange(ForcedWavesStart);

        var availableWaves = new List<int>();

        _ = HeroDataManager.Instance.heroes.Count;
        // Counts down once per draw, successful or not. After 100 draws any index is accepted,
        // even a repeat, so the loop still ends when RandomWavesCount exceeds the number of
        // distinct random waves.
        var safe = 100;

        // Indices are drawn uniformly with an exclusive max. With 5 random waves and a count of 3
        // this yields 3 distinct indices. A count of zero or less adds no random waves.
        while (availableWaves.Count < RandomWavesCount)
        {
            safe--;
            var random = UnityEngine.Random.Range(0, RandomWaves.Count);
            if (!availableWaves.Contains(random) || safe < 0)
            {
                availableWaves.Add(random);
            }
        }

        // Waves are added in draw order, not index order, so the random section is shuffled as
        // well as sampled.
        foreach (var waveId in availableWaves)
        {
            var item = RandomWaves[waveId];
            textAssets.Add(item);
        }

        textAssets.AddRange(ForcedWavesEnd);

        return textAssets;
    }
}
