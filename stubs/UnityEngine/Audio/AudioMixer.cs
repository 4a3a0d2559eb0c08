// Stand-in for Unity's UnityEngine.Audio.AudioMixer, AudioMixerGroup and AudioMixerSnapshot (engine API: exposed values
// and snapshot weights are held; nothing is mixed).
using System.Collections.Generic;

namespace UnityEngine.Audio {
    public class AudioMixer : Object {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();
        internal readonly Dictionary<AudioMixerSnapshot, float> snapshotWeights = new Dictionary<AudioMixerSnapshot, float>();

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

        // Records the blend; the transition time is not simulated.
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) {
            snapshotWeights.Clear();
            for (int i = 0; i < snapshots.Length; i++) {
                if (snapshots[i] != null) snapshotWeights[snapshots[i]] = i < weights.Length ? weights[i] : 0f;
            }
        }
    }

    public class AudioMixerGroup : Object {
        internal AudioMixer mixer;

        public AudioMixer audioMixer => mixer;
    }

    public class AudioMixerSnapshot : Object {
    }
}
