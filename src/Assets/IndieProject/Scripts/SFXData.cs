/*
 * Asset pairing one sound type with the clips that may play for it.
 */
using Data;
using UnityEngine;

namespace ELNEDOR {
    [CreateAssetMenu(fileName = "New SFX Data", menuName = "SFX Data", order = 0)]
    public class SFXData : ScriptableObject {
        public AudioClip[] AudioClips;
        public SoundType Type;
    }
}
