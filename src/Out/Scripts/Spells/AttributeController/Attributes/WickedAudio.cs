using System.Collections.Generic;
using System;
using UnityEngine;
using Audio;
/// <summary>
/// abstracted audio library controller used around the fortress for ui interactions, plays a random clip per key
/// </summary>
public class WickedAudio : MonoBehaviour
{
    public static WickedAudio Instance;
    [SerializeField] private List<WickedAudioAux> audioKeyClips = new List<WickedAudioAux>();
    /// <summary>
    /// The first instance survives scene loads. Any later copy destroys its whole GameObject, so
    /// nothing else should share that object.
    /// </summary>
    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }
    public void Play(string key)
    {
        // Takes the first entry whose key matches exactly. An unknown key only logs and plays
        // nothing.
        var clips = audioKeyClips.Find(a => a.key == key);
        if (clips == null) { print("ERROR: Clip not found! Key: " + key); return; }
        SoundManager.Play(clips.clips.Random(), AudioVolumes.ShopVolume);
    }
}

[Serializable]
public class WickedAudioAux
{
    public string key;
    public List<AudioClip> clips = new List<AudioClip>();
}
