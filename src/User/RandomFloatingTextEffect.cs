/*
 * Picks a random option from the list each time it plays. The stored text is replaced before the
 * base class translates and spawns it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomFloatingTextEffect : FloatingTextEffect
{
    [SerializeField] private List<string> randomOptions = new List<string>();

    public override void PlayAtPosition(Vector3 position)
    {
        textContent = randomOptions.Random();
        base.PlayAtPosition(position);
    }

}
