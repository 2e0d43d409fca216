/*
 * Tracks spawned snowflakes and destroys any still alive when this component is disabled; the null
 * check skips those that already removed themselves after their animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoolboyRemoveSnowflakes : MonoBehaviour
{
    private List<CoolboySnowflake> snowflakes = new List<CoolboySnowflake>();

    public void Register(CoolboySnowflake snowflake)
    {
        snowflakes.Add(snowflake);
    }

    private void OnDisable()
    {
        foreach(var snow in snowflakes)
        {
            if (snow)
                Destroy(snow.gameObject);
        }

        snowflakes.Clear();
    }
}
