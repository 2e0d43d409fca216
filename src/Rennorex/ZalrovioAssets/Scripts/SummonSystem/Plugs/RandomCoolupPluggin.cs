/*
 * On Awake, overrides the referenced skill's coolup with a random value between minTime and
 * maxTime.
 */
using UnityEngine;

public class RandomCoolupPluggin : MonoBehaviour
{
    [SerializeField] private float minTime;
    [SerializeField] private float maxTime;
    [SerializeField] private CooldownLegoSkill cooldownLego;

    private void Awake()
    {
        cooldownLego.OverrideCoolup(Random.Range(minTime, maxTime));
    }
}
