/*
 * Holds an Inspector-assigned SpawnSound reference and has no behaviour of its own.
 */
using UnityEngine;

public class ScaleSpawnSoundPluggin : MonoBehaviour
{
    [SerializeField] private SpawnSound spawnSound;

}
