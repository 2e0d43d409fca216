/*
 * Each play shows the next option string and wraps around, so three options go 0, 1, 2, 0; an
 * empty list makes the indexing fail.
 */
using System.Collections.Generic;
using UnityEngine;

public class CycleFloatingTextEffect : FloatingTextEffect
{
    [SerializeField] private List<string> options = new List<string>();

    int currentIndex;

    public override void PlayAtPosition(Vector3 position)
    {
        this.textContent = options[currentIndex];
        currentIndex++;
        currentIndex %= options.Count;
        base.PlayAtPosition(position);
    }
}
