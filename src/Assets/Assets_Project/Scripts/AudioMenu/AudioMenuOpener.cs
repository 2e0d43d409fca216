/*
 * Keeps one persistent settings and pause canvas and turns its serialized SFX list into a static
 * sound-type lookup used by the static Play. The first instance survives scene loads and later
 * copies destroy themselves. Open and Close switch the four panels together, set the shared IsOpen
 * flag and pause or unpause through HelperExtras. OpenPause and ClosePause forward to the stored
 * Instance, so Awake must have run first. Start waits one frame, applies the first-run Steam Deck
 * settings, then opens and closes once so the resolution and vsync components refresh before the
 * menu ends up hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Audio;
using Data;
using BRAVETOR.Utilities;
using Steamworks;
using UnityEngine;
using Random = UnityEngine.Random;
using SFXData = ELNEDOR.SFXData;

public class AudioMenuOpener : MonoBehaviour
{
    [SerializeField] private GameObject audioMenu;
    [SerializeField] private GameObject inputMenu;
    [SerializeField] private GameObject buttonsPanel;
    [SerializeField] private GameObject heroPanel;
    [SerializeField] private SFXData[] sounds;

    public static AudioMenuOpener Instance;
    
    /// <summary>
    /// This is static, so it outlives the instance; a later SFXData with the same Type overwrites
    /// the earlier clips.
    /// </summary>
    private static Dictionary<Data.SoundType, AudioClip[]> SoundTypeToAudioClips = new Dictionary<Data.SoundType, AudioClip[]>();
    public static bool IsOpen = false;

    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        foreach (SFXData data in sounds)
        {
            SoundTypeToAudioClips[data.Type] = data.AudioClips;
        }
    }

    private IEnumerator Start()
    {
        yield return null;
        if (SteamUtils.IsSteamRunningOnSteamDeck()) SteamDeckOptions();
        
        Open();
        Close();
    }

    public static void OpenPause()
    {
        Instance.Open();
    }

    public void Open()
    {
        IsOpen = true;
        GetComponent<Canvas>().worldCamera = Camera.main;
        GetComponent<Canvas>().sortingLayerName = "Foreground";
        HelperExtras.Pause();
        audioMenu.SetActive(true);
        inputMenu.SetActive(true);
        buttonsPanel.SetActive(true);
        heroPanel.SetActive(true);

        transform.GetComponent<ScreenResolution>().UpdateScreenRes();
        transform.GetComponent<VsyncFpsType>().UpdateText();
    }

    public static void ClosePause()
    {
        Instance.Close();
    }

    
    public void Close()
    {
        IsOpen = false;
        HelperExtras.Unpause();
        audioMenu.SetActive(false);
        inputMenu.SetActive(false);
        buttonsPanel.SetActive(false);
        heroPanel.SetActive(false);
    }

    public static void Play(Data.SoundType soundType = Data.SoundType.Hover)
    {
        // A sound type with no entry plays nothing. Integer Random.Range excludes its upper bound,
        // so a three-clip array picks index 0, 1 or 2.
        if (SoundTypeToAudioClips.TryGetValue(soundType, out AudioClip[] audioClips))
        {
            SoundManager.Play(audioClips[Random.Range(0, audioClips.Length)], AudioVolumes.ShopVolume);
        }
    }
    
    public static void PlayDirect(AudioClip clip)
    {
        SoundManager.Play(clip, AudioVolumes.ShopVolume);
    }

    private void SteamDeckOptions()
    {
        // The flag makes the Steam Deck defaults apply only on a run where the flag is still
        // unset.
        if (PlayerPrefs.GetInt("SteamDeckFirstTry", 0) == 1)
            return;
        
        PlayerPrefs.SetInt("SteamDeckFirstTry", 1);
        PlayerPrefs.SetInt(TooltipSizeExtra.TooltipSizeExtraPref, 1);
        ScreenResolution.SetSteamDeckConfig();
    }
}
