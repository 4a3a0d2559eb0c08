// Stand-in for small Unity engine types (engine API): HideFlags, UnityException, ISerializationCallbackReceiver.
using System;

namespace UnityEngine {
    [Flags]
    public enum HideFlags {
        None = 0, NotEditable = 8, DontSave = 52
    }

    public class UnityException : Exception {
        public UnityException(string message) : base(message) { }
    }

    public interface ISerializationCallbackReceiver {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
