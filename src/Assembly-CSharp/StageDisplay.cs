/*
 * Forwards the current wave to a WaveCounter, turning the zero-based wave index into a one-based
 * number for display.
 */
using UnityEngine;

public class StageDisplay : MonoBehaviour
{
    [SerializeField]
    private WaveCounter waveCounter;

    public void SetWaveText(int currentWave, int waveCount, CombatDifficulties difficulty)
    {
        // The +1 makes wave index 0 show as wave 1.
        waveCounter.SetWave(currentWave + 1, waveCount, difficulty);
    }
}
