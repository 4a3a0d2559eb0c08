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
        float fadeFrom;
        float fadeTo;
        float fadeDuration;
        float fadeElapsed;

        void Awake() {
            controllers.Add(this);
        }

        void OnDestroy() {
            controllers.Remove(this);
        }

        public static PlaylistController InstanceByName(string playlistControllerName, bool errorIfNotFound = true) {
            controllers.RemoveAll(c => c == null);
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
            if (fadeTime <= 0f) {
                fading = false;
                _playlistVolume = targetVolume;
                return;
            }
            fading = true;
            fadeFrom = _playlistVolume;
            fadeTo = targetVolume;
            fadeDuration = fadeTime;
            fadeElapsed = 0f;
        }

        void Update() {
            if (!fading) return;
            fadeElapsed += Time.unscaledDeltaTime;
            _playlistVolume = Mathf.Lerp(fadeFrom, fadeTo, fadeElapsed / fadeDuration);
            if (fadeElapsed >= fadeDuration) {
                _playlistVolume = fadeTo;
                fading = false;
            }
        }
    }
}
