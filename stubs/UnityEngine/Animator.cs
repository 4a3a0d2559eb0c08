// Stand-in for Unity's UnityEngine.Animator, AnimatorStateInfo, AnimatorControllerParameterType, AnimatorUpdateMode and
// AnimationClip (engine API: parameters and played states are stored; no clips are evaluated).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine {
    public enum AnimatorControllerParameterType {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public enum AnimatorUpdateMode {
        Normal = 0
    }

    public sealed class AnimationClip : Object {
    }

    public struct AnimatorStateInfo {
        internal int hash;

        public int fullPathHash => hash;

        // States here have no motion; Unity gives an empty state a length of one second.
        public float length => 1f;
        public bool loop => false;

        public bool IsName(string name) => Animator.StringToHash(name) == hash;
    }

    public class Animator : Behaviour {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }

        // One base layer; the animator counts as bound and initialised from the start.
        public int layerCount => 1;
        public bool isInitialized => true;
        public bool hasBoundPlayables => true;

        // FNV-1a over the UTF-8 bytes: the same string always gives the same id.
        public static int StringToHash(string name) {
            if (string.IsNullOrEmpty(name)) return 0;
            uint h = 2166136261u;
            foreach (byte b in Encoding.UTF8.GetBytes(name)) {
                h ^= b;
                h *= 16777619u;
            }
            return (int)h;
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(int id) { return parameters.TryGetValue(id, out object v) && v is bool b && b; }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public float GetFloat(int id) { return parameters.TryGetValue(id, out object v) && v is float f ? f : 0f; }

        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(int id) { return parameters.TryGetValue(id, out object v) && v is int i ? i : 0; }

        // A trigger stays set (no state machine consumes it here).
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { parameters[id] = true; }

        public void Play(int stateNameHash, int layer, float normalizedTime) {
            states[layer < 0 ? 0 : layer] = new AnimatorStateInfo { hash = stateNameHash };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
            return states.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : default(AnimatorStateInfo);
        }

        public void Rebind() {
        }
    }
}
