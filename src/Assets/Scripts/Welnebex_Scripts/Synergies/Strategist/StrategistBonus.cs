/*
 * On start, spawns the capture-point spawner at scene root and hands it this component's effects
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class StrategistBonus : MonoBehaviour
{
    [SerializeField] private StrategistSpawner spawner;
    [SerializeField] private List<EffectBase> effects;

    private void Start()
    {
        var spawnerInstance = Instantiate(spawner, null);
        spawnerInstance.Effects = effects;
    }
}
