// Stand-in for UnityEngine's AudioClip and AudioSource and UnityEngine.Audio's AudioMixer: no sound is made, a
// source only counts as playing from Play until Stop or until its clip's length has passed.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        private float playingUntil = -1;

        public AudioClip clip { get; set; }
        public bool isPlaying => UnityHost.Realtime < playingUntil;

        public void Play() => PlayDelayed(0);

        public void PlayDelayed(float delay)
        {
            if (clip != null)
            {
                playingUntil = UnityHost.Realtime + delay + clip.length;
            }
        }

        public void Stop() => playingUntil = -1;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
