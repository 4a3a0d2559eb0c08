// Stand-in for MasterAudio's DarkTonic.MasterAudio.PlaylistController (a named music player in the scene).
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio {
    // Known by its GameObject's name. Holds the current playlist, the track playing (empty when stopped) and
    // the playlist volume, which FadePlaylistToVolume moves in a straight line over unscaled time.
    public class PlaylistController : MonoBehaviour {
        public float _playlistVolume = 1f;

        static readonly List<PlaylistController> controllers = new List<PlaylistController>();

        MasterAudio.Playlist playlist;
        string currentTrack = string.Empty;
        bool fading;
        float fadeTo;
        float fadeSpeed;

        void Awake() {
            controllers.Add(this);
        }

        void OnDestroy() {
            controllers.Remove(this);
        }

        public static PlaylistController InstanceByName(string playlistControllerName, bool errorIfNotFound = true) {
            foreach (PlaylistController controller in controllers) {
                if (controller.name == playlistControllerName) return controller;
            }
            if (errorIfNotFound) Debug.LogError("MasterAudio: could not find playlist controller '" + playlistControllerName + "'.");
            return null;
        }

        public string PlaylistName {
            get { return playlist != null ? playlist.playlistName : MasterAudio.NoPlaylistName; }
        }

        public MasterAudio.Playlist CurrentPlaylist {
            get { return playlist; }
        }

        public bool HasPlaylist {
            get { return playlist != null; }
        }

        public string GetCurrentTrackName() {
            return currentTrack;
        }

        /// <summary>
        /// This stub only records which playlist and track name are current and plays no sound,
        /// whereas MasterAudio's controller actually plays the songs through its audio sources.
        /// </summary>
        internal void ChangePlaylist(MasterAudio.Playlist newPlaylist, bool playFirstClip) {
            playlist = newPlaylist;
            currentTrack = string.Empty;
            if (playFirstClip && playlist != null && playlist.songNames.Count > 0) currentTrack = playlist.songNames[0];
        }

        internal bool TriggerClip(string clipName) {
            if (playlist == null || !playlist.songNames.Contains(clipName)) {
                Debug.LogError("MasterAudio: playlist controller '" + name + "' has no song '" + clipName + "' in playlist '" + PlaylistName + "'.");
                return false;
            }
            currentTrack = clipName;
            return true;
        }

        internal void StopTrack() {
            currentTrack = string.Empty;
        }

        internal void FadeToVolume(float targetVolume, float fadeTime) {
            fading = fadeTime > 0f;
            if (fading) {
                fadeTo = targetVolume;
                fadeSpeed = Mathf.Abs(targetVolume - _playlistVolume) / fadeTime;
            } else {
                _playlistVolume = targetVolume;
            }
        }

        void Update() {
            if (!fading) return;
            _playlistVolume = Mathf.MoveTowards(_playlistVolume, fadeTo, fadeSpeed * Time.unscaledDeltaTime);
            fading = _playlistVolume != fadeTo;
        }
    }
}
