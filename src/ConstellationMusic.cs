/*
 * Drives the constellation music playlist through Master Audio in response to game state changes
 * and snapshot resolution. Awake registers this component as a custom event receiver for one
 * configurable event. When that event arrives, or when PlayMusic finds the playlist already
 * present, the "Constellation" playlist is bound once to the named playlist controller with a
 * seconds-based crossfade. After that, state changes trigger the transition or snapshot clip,
 * while other states and snapshot resolution fade the playlist out through a single coroutine
 * tracked in fadeOutCoroutine. OnDestroy stops coroutines, unsubscribes and unbinds the playlist
 * if it was bound.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConstellationMusic : MonoBehaviour, ICustomEventReceiver
{
    /// <summary>
    /// ReceiveEvent compares incoming names against this value, and it is the only event this
    /// receiver subscribes to.
    /// </summary>
    [MasterCustomEvent]
    public string soundGroupLoadedEventName;
    /// <summary>
    /// Holds the single group built by CreateAudioEventGroups; it is null after UnregisterReceiver,
    /// so GetAllEvents then returns null.
    /// </summary>
    AudioEventGroup[] audioEventGroups;
    const string MUSIC_PLAYLIST_NAME = "Constellation";
    const string MUSIC_PLAYLIST_CONTROLLER_NAME = "PlaylistControllerConstellationMusic";
    const string TRANSITION_TRACK_NAME = "Transition";
    const string SNAPSHOT_TRACK_NAME = "Snapshot";
    /// <summary>
    /// Seconds the Transition clip takes to fade out; every other clip fades over CROSSFADE_TIME
    /// instead.
    /// </summary>
    const float TRANSITION_FADE_OUT_DURATION = 10.0f;
    const float SNAPSHOT_FADE_OUT_DURATION = 4.0f;
    /// <summary>
    /// Used both as the playlist crossfade and as the fade-out length for non-transition clips.
    /// </summary>
    const float CROSSFADE_TIME = 4.0f;
    /// <summary>
    /// Set by the loaded event or by PlayMusic finding the playlist; PlayMusic does nothing until
    /// it is true.
    /// </summary>
    bool isSoundGroupLoaded { get; set; }
    /// <summary>
    /// Makes AssignMusicPlaylist bind only once and tells OnDestroy whether there is a binding to
    /// undo.
    /// </summary>
    bool arePlaylistsAssigned { get; set; }
    /// <summary>
    /// Empty means nothing is playing, so StopPlaylist has nothing to fade.
    /// </summary>
    string currentTrackName { get; set; }
    /// <summary>
    /// Non-null while a fade-out runs; it blocks a second fade and lets PlayMusic cancel the
    /// pending stop.
    /// </summary>
    Coroutine fadeOutCoroutine = null;
    Coroutine fadeOutResolveSoundCoroutine = null;

    #region Mono Behaviour 

    public void Awake()
    {
        currentTrackName = string.Empty;
        RegisterReceiver();
        GameStateManager.OnStateChanged += HandleOnStateChanged;
        GardenConstellation.OnSnapshotResolve += HandleOnSnapshotResolve;
    }

    public void OnDestroy()
    {
        if (fadeOutCoroutine != null)
        {
            StopCoroutine(fadeOutCoroutine);
            fadeOutCoroutine = null;
        }
        if (fadeOutResolveSoundCoroutine != null)
        {
            StopCoroutine(fadeOutResolveSoundCoroutine);
            fadeOutResolveSoundCoroutine = null;
        }

        GameStateManager.OnStateChanged -= HandleOnStateChanged;
        GardenConstellation.OnSnapshotResolve -= HandleOnSnapshotResolve;
        UnregisterReceiver();
        // Unbinding stops the controller and switches it to "[No Playlist]", but only if the
        // controller can still be found by name.
        if (arePlaylistsAssigned)
        {
            arePlaylistsAssigned = false;
            PlaylistController playlistController = PlaylistController.InstanceByName(MUSIC_PLAYLIST_CONTROLLER_NAME);
            if (playlistController != null)
            {
                MasterAudio.StopPlaylist(MUSIC_PLAYLIST_CONTROLLER_NAME);
                MasterAudio.ChangePlaylistByName(MUSIC_PLAYLIST_CONTROLLER_NAME, "[No Playlist]");
            }
        }
    }

    #endregion

    #region ICustomEventReceiver

    /// <summary>
    /// Only logs a warning; nothing is thrown and registration is unaffected.
    /// </summary>
    public void CheckForIllegalCustomEvents()
    {
        if (!MasterAudio.CustomEventExists(soundGroupLoadedEventName))
        {
            MasterAudio.LogWarning("GardenMusicAndAmbience is waiting for the soundGroupLoaded event '" + soundGroupLoadedEventName + "', which does not exist in Master Audio.");
        }
    }

    public IList<AudioEventGroup> GetAllEvents()
    {
        return audioEventGroups;
    }

    /// <summary>
    /// Any event name other than the configured one is ignored.
    /// </summary>
    public void ReceiveEvent(string customEventName, Vector3 originPoint)
    {
        var eventName = customEventName;
        if (eventName == soundGroupLoadedEventName)
        {
            isSoundGroupLoaded = true;
            AssignMusicPlaylist();
        }
        else
        {
            // Unknown Event
        }
    }

    public bool SubscribesToEvent(string customEventName)
    {
        var subscribesToEvent = (soundGroupLoadedEventName == customEventName);
        return subscribesToEvent;
    }

    public void RegisterReceiver()
    {
        CreateAudioEventGroups();
        MasterAudio.AddCustomEventReceiver(this, this.transform);
    }

    public void UnregisterReceiver()
    {
        MasterAudio.RemoveCustomEventReceiver(this);
        DestroyAudioEventGroups();
    }

    #endregion

    #region ICustomEventReceiver Private Method

    void CreateAudioEventGroups()
    {
        audioEventGroups = new AudioEventGroup[1];
        AudioEventGroup audioEventGroup = new AudioEventGroup()
        {
            isCustomEvent = true,
            customEventName = soundGroupLoadedEventName,
        };
        audioEventGroups[0] = audioEventGroup;
    }

    private void DestroyAudioEventGroups()
    {
        audioEventGroups = null;
    }

    #endregion

    #region Music

    /// <summary>
    /// The crossfade is set only if GrabPlaylist finds the playlist, but the controller is switched
    /// and volume restored to 1 instantly (duration 0) either way.
    /// </summary>
    void AssignMusicPlaylist()
    {
        if (!arePlaylistsAssigned)
        {
            MasterAudio.Playlist musicPlaylist = MasterAudio.GrabPlaylist(MUSIC_PLAYLIST_NAME);
            if (musicPlaylist != null)
            {
                musicPlaylist.crossfadeMode = MasterAudio.Playlist.CrossfadeTimeMode.Seconds;
                musicPlaylist.crossFadeTime = CROSSFADE_TIME;
            }

            arePlaylistsAssigned = true;
            MasterAudio.ChangePlaylistByName(MUSIC_PLAYLIST_CONTROLLER_NAME, MUSIC_PLAYLIST_NAME);
            MasterAudio.FadePlaylistToVolume(MUSIC_PLAYLIST_CONTROLLER_NAME, 1.0f, 0);
        }
    }

    /// <summary>
    /// A fade already in progress is left running rather than restarted.
    /// </summary>
    void FadeOutCurrentTrack()
    {
        if (fadeOutCoroutine == null)
        {
            fadeOutCoroutine = StartCoroutine(StopPlaylist());
        }
    }

    void HandleOnSnapshotResolve()
    {
        FadeOutCurrentTrack();
    }

    /// <summary>
    /// Constellation plays the Transition clip and Snapshot plays the Snapshot clip; every other
    /// state fades out.
    /// </summary>
    void HandleOnStateChanged(GameStateManager.State state)
    {
        switch (state)
        {
            case GameStateManager.State.Constellation:
                PlayMusic(TRANSITION_TRACK_NAME);
                break;
            case GameStateManager.State.Snapshot:
                PlayMusic(SNAPSHOT_TRACK_NAME);
                break;
            default:
                FadeOutCurrentTrack();
                break;
        }
    }
    #endregion

    #region Music Private Methods

    /// <summary>
    /// Example: with Transition current, the volume fades to 0 over 10 s and the playlist stops;
    /// any other clip takes 4 s. With no current clip, only the handle is cleared.
    /// </summary>
    IEnumerator StopPlaylist()
    {
        if (!string.IsNullOrEmpty(currentTrackName))
        {
            float duration = 0.0f;
            if (currentTrackName == TRANSITION_TRACK_NAME)
            {
                duration = TRANSITION_FADE_OUT_DURATION;
            }
            else
            {
                duration = CROSSFADE_TIME;
            }
            // Cleared before the wait so a PlayMusic during the fade records its new track; that
            // PlayMusic also cancels the pending Stop.
            currentTrackName = string.Empty;
            MasterAudio.FadePlaylistToVolume(MUSIC_PLAYLIST_CONTROLLER_NAME, 0.0f, duration);
            yield return new WaitForSeconds(duration);
            MasterAudio.StopPlaylist(MUSIC_PLAYLIST_CONTROLLER_NAME);
        }
        // Clearing the handle lets a later FadeOutCurrentTrack start a new fade.
        fadeOutCoroutine = null;
    }

    /// <summary>
    /// If the loaded event has not arrived, the playlist is looked up directly so music can still
    /// start; if it is still missing, the call is dropped silently.
    /// </summary>
    void PlayMusic(string trackName)
    {
        if (!isSoundGroupLoaded)
        {
            var playList = MasterAudio.GrabPlaylist(MUSIC_PLAYLIST_NAME);
            if (playList != null)
            {
                isSoundGroupLoaded = true;
                AssignMusicPlaylist();
            }
        }

        if (isSoundGroupLoaded)
        {
            // Cancelling the pending fade keeps its StopPlaylist from silencing the clip about to
            // start.
            if (fadeOutCoroutine != null)
            {
                StopCoroutine(fadeOutCoroutine);
                fadeOutCoroutine = null;
            }
            // A cancelled fade may have left the volume partway down, so full volume is restored
            // instantly.
            MasterAudio.FadePlaylistToVolume(MUSIC_PLAYLIST_CONTROLLER_NAME, 1.0f, 0);
            MasterAudio.TriggerPlaylistClip(MUSIC_PLAYLIST_CONTROLLER_NAME, trackName);
            currentTrackName = trackName;
        }

    }

    #endregion
}
