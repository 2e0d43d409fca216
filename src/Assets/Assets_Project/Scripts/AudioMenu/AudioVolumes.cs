/*
 * Holds process-wide volume levels as static fields and, in Start, loads each saved level from
 * PlayerPrefs under the same keys AudioPanelUI writes. When a key is missing, a default is written
 * to PlayerPrefs and the static field keeps its initializer. After one frame the music level is
 * pushed to MusicManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Audio;
using UnityEngine;

public class AudioVolumes : MonoBehaviour
{
    public static float MusicVolume = 1f;
    public static float EffectVolume = 1f;
    public static float ShopVolume = 1f;
    public static float BardVolume = 0.5f;
    public static Action OnAnyChange;

    private IEnumerator Start()
    {
        if (!PlayerPrefs.HasKey("MusicVolume"))
        {
            PlayerPrefs.SetFloat("MusicVolume", 0.5f);
        }
        else
        {
            MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
        }
        
        if (!PlayerPrefs.HasKey("EffectVolume"))
        {
            PlayerPrefs.SetFloat("EffectVolume", 0.5f);
        }
        else
        {
            EffectVolume = PlayerPrefs.GetFloat("EffectVolume");
        }
        
        if (!PlayerPrefs.HasKey("ShopVolume"))
        {
            PlayerPrefs.SetFloat("ShopVolume", 0.5f);
        }
        else
        {
            ShopVolume = PlayerPrefs.GetFloat("ShopVolume");
        }
        
        if (!PlayerPrefs.HasKey("BardVolume"))
        {
            PlayerPrefs.SetFloat("BardVolume", 0.2f);
        }
        else
        {
            BardVolume = PlayerPrefs.GetFloat("BardVolume");
        }
        
        // Waiting one frame lets other Start methods run before the music volume is applied, with
        // 0 as the second argument.
        yield return null;
        MusicManager.SetVolume(MusicVolume, 0);
    }
}
