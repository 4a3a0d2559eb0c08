// Stand-in for small Unity engine types (engine API): HideFlags, UnityException, ISerializationCallbackReceiver.
using System;

namespace UnityEngine {
    [Flags]
    public enum HideFlags {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }

    public class UnityException : Exception {
        public UnityException(string message) : base(message) { }
    }

    public interface ISerializationCallbackReceiver {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
