// Stands in for the Unity engine: audio clips and sources; a playing source is "playing" for the
// clip's length on the scaled clock. No sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float clipLength;
        public float length { get { return clipLength; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, clipLength = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float startedAt = -1, playLength;
        bool paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying
        {
            get
            {
                if (startedAt < 0 || paused || !isActiveAndEnabled) return false;
                return loop || Time.time - startedAt < playLength;
            }
        }
        public void Play() { if (clip != null) Start(clip.length); }
        public void PlayOneShot(AudioClip c) { if (c != null) Start(c.length); }
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
        void Start(float length) { startedAt = Time.time; playLength = length; paused = false; }
        public void Stop() { startedAt = -1; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
