// Stand-in for Unity's UnityEngine: AudioClip and AudioSource. Sounds are written as lines to
// Console.Out. The game runs on it here; it plays and renders nothing.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        bool clipPlaying;
        float clipEnd;
        float oneShotEnd;

        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool playOnAwake { get; set; }

        // Playing until the clip's length has passed; a looping Play lasts until Stop or Pause.
        public bool isPlaying
        {
            get
            {
                if (destroyed)
                {
                    return false;
                }
                return (clipPlaying && (loop || Time.time < clipEnd)) || Time.time < oneShotEnd;
            }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            Announce(clip);
            clipPlaying = true;
            clipEnd = Time.time + clip.length;
        }

        public void Stop()
        {
            clipPlaying = false;
            oneShotEnd = 0f;
        }

        public void Pause()
        {
            Stop();
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                return;
            }
            Announce(clip);
            oneShotEnd = Math.Max(oneShotEnd, Time.time + clip.length);
        }

        void Announce(AudioClip clip)
        {
            Console.Out.WriteLine("sound " + clip.name + (mute ? " (muted)" : ""));
        }
    }
}
