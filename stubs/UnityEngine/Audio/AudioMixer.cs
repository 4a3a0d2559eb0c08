// Stand-in for Unity's UnityEngine.Audio.AudioMixer, AudioMixerGroup and AudioMixerSnapshot (engine API: exposed values
// are held; nothing is mixed).
using System.Collections.Generic;

namespace UnityEngine.Audio {
    public class AudioMixer : Object {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) {
            exposed[name] = value;
            return true;
        }

        // False for a name that was never set (or was cleared).
        public bool GetFloat(string name, out float value) {
            return exposed.TryGetValue(name, out value);
        }

        public bool ClearFloat(string name) {
            return exposed.Remove(name);
        }

        // Nothing is mixed, so a snapshot blend changes nothing here.
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) {
        }
    }

    public class AudioMixerGroup : Object {
        public AudioMixer audioMixer { get; }
    }

    public class AudioMixerSnapshot : Object {
    }
}
