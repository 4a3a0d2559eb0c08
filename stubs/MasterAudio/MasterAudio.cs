// Stand-in for MasterAudio's DarkTonic.MasterAudio.MasterAudio (the audio manager's static API and its scene object).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio {
    // The scene object holds the designer data: its direct children are the sound groups (named after the
    // group), a group's variations are the SoundGroupVariation components below it; the playlists and the
    // custom event names are lists the host fills in. Nothing is heard: the stand-in keeps what plays in which
    // group and where, the playlist controllers' state and the custom event receivers.
    // Without a MasterAudio object sounds do not play (null result), playlists are not found, custom events do
    // not exist; receivers, MixerMuted and AppIsShuttingDown work regardless. LogSoundsEnabled logs nothing.
    public class MasterAudio : MonoBehaviour {
        internal const string NoPlaylistName = "[No Playlist]";

        public enum SongFadeInPosition {
            NewClipFromLastKnownPosition,
            SynchronizeClips
        }

        [Serializable]
        public class Playlist {
            public enum CrossfadeTimeMode {
                Seconds
            }

            public string playlistName;
            public List<string> songNames = new List<string>();
            public CrossfadeTimeMode crossfadeMode;
            public float crossFadeTime;
            public SongFadeInPosition songTransitionType;
        }

        public List<Playlist> musicPlaylists = new List<Playlist>();
        public List<string> customEventNames = new List<string>();

        static MasterAudio instance;
        static readonly List<(ICustomEventReceiver receiver, Transform transform, List<string> eventNames)> receivers =
            new List<(ICustomEventReceiver, Transform, List<string>)>();

        public static bool AppIsShuttingDown { get; private set; }
        public static bool MixerMuted { get; set; }
        public static bool LogSoundsEnabled { get; set; }

        void Awake() {
            instance = this;
            AppIsShuttingDown = false;
        }

        void OnDestroy() {
            if (ReferenceEquals(instance, this)) instance = null;
        }

        void OnApplicationQuit() {
            AppIsShuttingDown = true;
        }

        public static void LogWarning(string msg) {
            Debug.LogWarning(msg);
        }

        // ---- sound groups ----

        public static Transform FindGroupTransform(string sType) {
            if (instance == null || string.IsNullOrEmpty(sType)) return null;
            Transform root = instance.transform;
            for (int i = 0; i < root.childCount; i++) {
                Transform child = root.GetChild(i);
                if (child.name == sType) return child;
            }
            return null;
        }

        public static bool IsValid(string sType) {
            return FindGroupTransform(sType) != null;
        }

        public static List<string> RuntimeSoundGroupNames {
            get {
                var names = new List<string>();
                if (instance == null) return names;
                Transform root = instance.transform;
                for (int i = 0; i < root.childCount; i++) names.Add(root.GetChild(i).name);
                return names;
            }
        }

        // Picks the named variation, else the first one of the group that is not playing; null when the group
        // is unknown or all its variations are busy.
        static PlaySoundResult Play(string sType, float volumePercentage, float? pitch, float delaySoundTime,
                                    string variationName, Transform at, Vector3? position, bool follow) {
            Transform group = FindGroupTransform(sType);
            if (group == null) {
                if (instance != null) Debug.LogWarning("MasterAudio: no sound group '" + sType + "'.");
                return null;
            }
            SoundGroupVariation chosen = null;
            // Variations are tried in hierarchy order, so an idle group starts its first variation
            // every time. The real MasterAudio picks among a group's variations at random by
            // default.
            foreach (SoundGroupVariation variation in group.GetComponentsInChildren<SoundGroupVariation>()) {
                if (variationName != null ? variation.name == variationName : !variation.IsPlaying) {
                    chosen = variation;
                    break;
                }
            }
            if (chosen == null) return null;
            chosen.Begin(volumePercentage, pitch, delaySoundTime, at, position, follow);
            return new PlaySoundResult(chosen);
        }

        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null,
                                                float delaySoundTime = 0f, string variationName = null,
                                                bool isChaining = false, bool isSingleSubscribedPlay = false) {
            return Play(sType, volumePercentage, pitch, delaySoundTime, variationName, null, null, false);
        }

        public static bool PlaySoundAndForget(string sType, float volumePercentage = 1f, float? pitch = null,
                                              float delaySoundTime = 0f, string variationName = null) {
            return Play(sType, volumePercentage, pitch, delaySoundTime, variationName, null, null, false) != null;
        }

        public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform sourceTrans, float volumePercentage = 1f,
                                                             float? pitch = null, float delaySoundTime = 0f,
                                                             string variationName = null, bool isChaining = false,
                                                             bool isSingleSubscribedPlay = false) {
            return Play(sType, volumePercentage, pitch, delaySoundTime, variationName, sourceTrans, null, false);
        }

        public static bool PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans, float volumePercentage = 1f,
                                                           float? pitch = null, float delaySoundTime = 0f,
                                                           string variationName = null) {
            return Play(sType, volumePercentage, pitch, delaySoundTime, variationName, sourceTrans, null, false) != null;
        }

        public static PlaySoundResult PlaySound3DFollowTransform(string sType, Transform sourceTrans, float volumePercentage = 1f,
                                                                 float? pitch = null, float delaySoundTime = 0f,
                                                                 string variationName = null, bool isChaining = false,
                                                                 bool isSingleSubscribedPlay = false) {
            return Play(sType, volumePercentage, pitch, delaySoundTime, variationName, sourceTrans, null, true);
        }

        public static PlaySoundResult PlaySound3DAtVector3(string sType, Vector3 sourcePosition, float volumePercentage = 1f,
                                                           float? pitch = null, float delaySoundTime = 0f,
                                                           string variationName = null) {
            return Play(sType, volumePercentage, pitch, delaySoundTime, variationName, null, sourcePosition, false);
        }

        public static bool PlaySound3DAtVector3AndForget(string sType, Vector3 sourcePosition, float volumePercentage = 1f,
                                                         float? pitch = null, float delaySoundTime = 0f,
                                                         string variationName = null) {
            return Play(sType, volumePercentage, pitch, delaySoundTime, variationName, null, sourcePosition, false) != null;
        }

        public static void FadeOutAllOfSound(string sType, float fadeTime) {
            Transform group = FindGroupTransform(sType);
            if (group == null) return;
            foreach (SoundGroupVariation variation in group.GetComponentsInChildren<SoundGroupVariation>()) {
                if (variation.IsPlaying) variation.FadeOut(fadeTime);
            }
        }

        // ---- playlists ----

        public static Playlist GrabPlaylist(string playlistName, bool logErrorIfNotFound = true) {
            if (playlistName == NoPlaylistName) return null;
            if (instance != null) {
                foreach (Playlist playlist in instance.musicPlaylists) {
                    if (playlist != null && playlist.playlistName == playlistName) return playlist;
                }
            }
            if (logErrorIfNotFound) Debug.LogError("MasterAudio: could not find playlist '" + playlistName + "'.");
            return null;
        }

        public static void ChangePlaylistByName(string playlistControllerName, string playlistName, bool playFirstClip = true) {
            PlaylistController controller = PlaylistController.InstanceByName(playlistControllerName);
            if (controller == null) return;
            if (playlistName == NoPlaylistName) {
                controller.ChangePlaylist(null, false);
                return;
            }
            Playlist playlist = GrabPlaylist(playlistName);
            if (playlist != null) controller.ChangePlaylist(playlist, playFirstClip);
        }

        public static bool TriggerPlaylistClip(string playlistControllerName, string clipName) {
            PlaylistController controller = PlaylistController.InstanceByName(playlistControllerName);
            return controller != null && controller.TriggerClip(clipName);
        }

        public static void StopPlaylist(string playlistControllerName) {
            PlaylistController controller = PlaylistController.InstanceByName(playlistControllerName);
            if (controller != null) controller.StopTrack();
        }

        public static void FadePlaylistToVolume(string playlistControllerName, float targetVolume, float fadeTime) {
            PlaylistController controller = PlaylistController.InstanceByName(playlistControllerName);
            if (controller != null) controller.FadeToVolume(targetVolume, fadeTime);
        }

        // ---- custom events ----

        public static bool CustomEventExists(string customEventName) {
            return instance != null && instance.customEventNames.Contains(customEventName);
        }

        // The receiver hears the custom events named in its GetAllEvents() at the time it registers, while it
        // subscribes to them, until it is removed or its transform is destroyed.
        public static void AddCustomEventReceiver(ICustomEventReceiver receiver, Transform receiverTransform) {
            RemoveCustomEventReceiver(receiver);
            var names = new List<string>();
            foreach (AudioEventGroup group in receiver.GetAllEvents()) {
                if (group.isCustomEvent) names.Add(group.customEventName);
            }
            receivers.Add((receiver, receiverTransform, names));
        }

        public static void RemoveCustomEventReceiver(ICustomEventReceiver receiver) {
            receivers.RemoveAll(r => ReferenceEquals(r.receiver, receiver));
        }

        public static void FireCustomEvent(string customEventName, Vector3 originPoint) {
            if (!CustomEventExists(customEventName)) {
                Debug.LogWarning("MasterAudio: custom event '" + customEventName + "' does not exist.");
                return;
            }
            receivers.RemoveAll(r => r.transform == null);
            foreach (var r in receivers.ToArray()) {
                if (receivers.Contains(r) && r.eventNames.Contains(customEventName) && r.receiver.SubscribesToEvent(customEventName)) {
                    r.receiver.ReceiveEvent(customEventName, originPoint);
                }
            }
        }
    }
}
