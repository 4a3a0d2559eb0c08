/*
 * Runs a play-mode lifecycle for a serialized list of behaviours. After deserialization, the list
 * is cast into an array of IPlayModeBehaviour. In play mode, Start calls PlayMode_Initialise on
 * all of them, then PlayMode_Link in a second pass, so every Link follows every Initialise. Update
 * calls PlayMode_Update each frame.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ModalBehaviourManager : MonoBehaviour, ISerializationCallbackReceiver {
    private IPlayModeBehaviour[] playModeBehaviours;
    public List<MonoBehaviour> playModeBehaviours_serialized = new List<MonoBehaviour>();
    public float logIfFrameTakesLongerThanSeconds = 1f;

    public void OnBeforeSerialize() {
    }
    public void OnAfterDeserialize() {
        var behaviours = new List<IPlayModeBehaviour>();
        foreach (var behaviour in playModeBehaviours_serialized) {
            // An as-cast gives null for an entry that does not implement the interface. These
            // nulls are kept, so indices match the serialized list and are reported as missing in
            // Start.
            behaviours.Add(behaviour as IPlayModeBehaviour);
        }
        playModeBehaviours = behaviours.ToArray();
    }

    public void Start() {
        int index = -1;
        // With ExecuteInEditMode, Start also runs in the editor, so this guard limits the
        // lifecycle to play mode.
        if (Application.isPlaying) {
            foreach (var behaviour in playModeBehaviours) {
                index++;
                var monoBehaviour = behaviour as MonoBehaviour;
                // Equals(null) catches destroyed Unity objects whose C# reference is not null.
                if (monoBehaviour == null || monoBehaviour.Equals(null)) {
                    Debug.LogErrorFormat("ModalBehaviourManager({0}).PlayMode_Initialise(): Behaviour missing at index {1}", gameObject.scene, index);
                } else {
                    behaviour.PlayMode_Initialise();
                }
            }
            index = -1;
            foreach (var behaviour in playModeBehaviours) {
                index++;
                var monoBehaviour = behaviour as MonoBehaviour;
                if (monoBehaviour == null || monoBehaviour.Equals(null)) {
                    Debug.LogErrorFormat("ModalBehaviourManager({0}).PlayMode_Link(): Behaviour missing at index {1}", gameObject.scene, index);
                } else {
                    behaviour.PlayMode_Link();
                }
            }
        }
    }
    public void OnEnable() {
    }
    public void Update() {
        if (Application.isPlaying) {
            InternalPlayModeUpdate();
        }
    }
    /// <summary>
    /// Calls every entry, skipping missing ones as Start does, without logging them.
    /// </summary>
    private void InternalPlayModeUpdate() {
        for (int i = 0, count = playModeBehaviours.Length; i < count; i++) {
            var behaviour = playModeBehaviours[i];
            var monoBehaviour = behaviour as MonoBehaviour;
            if (monoBehaviour == null || monoBehaviour.Equals(null)) continue;
            behaviour.PlayMode_Update();
        }
    }
}
