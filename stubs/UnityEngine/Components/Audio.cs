// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine): a source holds its clip, volume and playing
// state; no sound is output.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // Seconds the clip lasts (art is not shipped: the start gives each placeholder its length).
        public float length { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        internal bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void PlayDelayed(float delay) => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}
