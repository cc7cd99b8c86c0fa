// Stand-in for Unity's AudioSource (UnityEngine, AudioModule): playback state and time advancing with the frame; no sound.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing, paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float time { get; set; }
        public bool isPlaying => playing && !paused;

        public void Play() { playing = clip != null; paused = false; }
        public void Stop() { playing = paused = false; time = 0f; }
        public void Pause() { paused = playing; }
        public void UnPause() { paused = false; }

        void Update()
        {
            if (!isPlaying) return;
            time += Time.unscaledDeltaTime * Mathf.Abs(pitch); // audio ignores timeScale
            float length = clip ? clip.length : 0f;
            if (length > 0f && time >= length)
            {
                if (loop) time %= length;
                else Stop();
            }
        }
    }
}
