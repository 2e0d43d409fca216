/*
 * Times a boss from Awake until it is destroyed. If EndFightOnDeath is set, it saves that duration
 * and ends the boss wave.
 */
using UnityEngine;

public class BossSoftDamageCap : MonoBehaviour
{
    /// <summary>
    /// Clear this for bosses whose destruction should not record a time or end the wave.
    /// </summary>
    public bool EndFightOnDeath = true;
    private float timeStart;

    private void Awake()
    {
        timeStart = Time.time;
    }

    private void OnDestroy()
    {
        if (!EndFightOnDeath)
        {
            return;
        }
        print($"Bossfight duration: {Time.time - timeStart}");
        ProgressManager.Instance.SaveBossFightDuration(Time.time - timeStart);

        CombatSpawner.Instance?.BossEndWave();
    }
}
