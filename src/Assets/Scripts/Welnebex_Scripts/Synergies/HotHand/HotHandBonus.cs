/*
 * On start, spawns the wave spawner at scene root and gives its effect a factor whose Mult grows
 * by 20 per loop.
 */
using UnityEngine;

public class HotHandBonus : MonoBehaviour
{
    [SerializeField] private HotHandSpawner spawner;
    [SerializeField] private AttributeValue factor;

    private void Start()
    {
        var spawnerInstance = Instantiate(spawner, null);
        factor.Mult += 20f * MapGlobalInfo.currentLoop;
        spawnerInstance.hotHandEffect.Factor = factor;
    }
}
