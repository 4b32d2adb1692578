// Stand-in for the Unity engine: AudioClip (a silent clip of a given length) and AudioSource
// (plays nothing; isPlaying holds for the clip's length in unscaled seconds unless it loops).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float clipLength;

        public AudioClip(string name, float length)
        {
            this.name = name;
            clipLength = length;
        }

        public float length
        {
            get { return clipLength; }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        [NonSerialized] private bool playing;
        [NonSerialized] private float startedAt;

        public void Play()
        {
            if (ReferenceEquals(clip, null))
            {
                playing = false;
                return;
            }
            playing = true;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
        }

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                {
                    return false;
                }
                return loop || Time.unscaledTime - startedAt < clip.length;
            }
        }
    }
}
