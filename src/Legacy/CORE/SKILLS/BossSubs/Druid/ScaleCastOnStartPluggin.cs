/*
 * Delays several boss pieces by the owner's flat cdr attribute plus a fixed padding whenever
 * Rescale is called. Rescale reads the attribute once. It then adds to the initial delay of each
 * listed cast-on-start piece, the fill time of each cleave circle and the delay of each spawn
 * sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScaleCastOnStartPluggin : MonoBehaviour
{

    [SerializeField] private List<CastOnStartLego> castOnStartLegos = new List<CastOnStartLego>();
    [SerializeField] private List<DruidBossCleaveCircle> druidBossCleaveCircles = new List<DruidBossCleaveCircle>();
    [SerializeField] private List<SpawnSound> spawnSounds = new List<SpawnSound>();

    public void Rescale()
    {
        AttributeController attributeController = gameObject.GetComponentPlugged<AttributeController>();
        AttributeValue cdr = attributeController.GetAttribute("cdr");

        foreach (CastOnStartLego castOnStartLego in castOnStartLegos)
        {
            // The offset is added, not assigned, so every call to Rescale shifts the timings
            // again. With a flat cdr of 0.5, one call adds 0.9 here and to timeFill, and 0.7 to
            // each sound delay.
            castOnStartLego.initialDelay += cdr.Flat + .4f;
        }

        foreach (DruidBossCleaveCircle druidBossCleaveCircle in druidBossCleaveCircles)
        {
            druidBossCleaveCircle.timeFill += cdr.Flat + .4f;
        }
        
        foreach (SpawnSound spawnSound in spawnSounds)
        {
            spawnSound.delay += cdr.Flat + .2f;
        }
    }
}
