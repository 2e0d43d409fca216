/*
 * Asset describing one wave as a list of enemy clusters, each with its enemies, spawn points and
 * display flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Wave Data", menuName = "Waves/Wave Data")]
public class WaveData : ScriptableObject
{
    public List<Cluster> Clusters = new List<Cluster>();

    /// <summary>
    /// Sums the list entries over all clusters, so null slots are counted too.
    /// </summary>
    public int EnemyCount()
    {
        int count = 0;
        foreach(Cluster cluster in Clusters)
        {
            count = count + cluster.Enemies.Count;
        }
        return count;
    }
}

[Serializable]
public class Cluster
{
    public List<Health> Enemies;
    public bool HideSpawn;
    public bool PlusSign;
    public List<SpawnLocations> SpawnPointID;
    /// <summary>
    /// A new Cluster starts with empty, non-null lists.
    /// </summary>
    public Cluster()
    {
        SpawnPointID = new List<SpawnLocations>();
        Enemies = new List<Health>();
    }
}

[Serializable]
public struct SpawnLocations
{
    /// <summary>
    /// FormerlySerializedAs lets data saved under the lowercase names load into X and Y.
    /// </summary>
    [UnityEngine.Serialization.FormerlySerializedAs("x")]
    public SpawnX X;
    [UnityEngine.Serialization.FormerlySerializedAs("y")]
    public SpawnY Y;

    public SpawnLocations(SpawnX newX, SpawnY newY)
    {
        X = newX;
        Y = newY;
    }
}
