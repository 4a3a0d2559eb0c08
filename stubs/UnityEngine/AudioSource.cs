// Stand-in for Unity's UnityEngine.AudioSource, AudioClip, AudioListener and AudioLowPassFilter (engine API: hold
// what is set and whether a source plays; nothing is heard).
using System;
using UnityEngine.Audio;

namespace UnityEngine {
    public sealed class AudioClip : Object {
        float[] data = new float[0];

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        // A silent clip of the given size.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            return new AudioClip {
                name = name,
                samples = lengthSamples,
                channels = channels,
                frequency = frequency,
                data = new float[lengthSamples * channels]
            };
        }

        public bool GetData(float[] data, int offsetSamples) {
            int start = offsetSamples * channels;
            int count = Math.Max(0, Math.Min(data.Length, this.data.Length - start));
            if (count > 0) Array.Copy(this.data, start, data, 0, count);
            return true;
        }
    }

    public sealed class AudioSource : Behaviour {
        public AudioClip clip { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float time { get; set; }

        // The play position in samples of the clip.
        public int timeSamples {
            get { return clip != null ? (int)(time * clip.frequency) : 0; }
            set { time = clip != null && clip.frequency > 0 ? (float)value / clip.frequency : 0f; }
        }

        // True from Play until Stop (nothing runs the clip to its end).
        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
            time = 0f;
        }

    }

    public sealed class AudioListener : Behaviour {
    }

    public sealed class AudioLowPassFilter : Behaviour {
        public float cutoffFrequency { get; set; } = 5000f;
    }
}
