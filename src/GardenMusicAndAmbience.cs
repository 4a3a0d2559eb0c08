/*
 * Drives a scene's music and ambience through two Master Audio playlist controllers. It picks one
 * track for each from serialized sets, based on the current act and whether glitch time is on.
 * Nothing plays until the sound groups are known to be loaded: either a Master Audio custom event
 * arrives through ICustomEventReceiver, or both garden playlists are found already present. At
 * that point the controllers are switched to the garden playlists once. Act changes, glitch-time
 * toggles and the end-beacon sequence all go through FindAndPlayCorrectMusicAndAmbience, which
 * triggers a clip only when the wanted set differs from the one recorded as current. A fade-out
 * latch blocks later track changes, and teardown empties the controllers unless told to keep them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

public class GardenMusicAndAmbience : MonoBehaviour, ICustomEventReceiver
{
    /// <summary>
    /// One music choice: the clip to trigger on the music playlist, and the acts in which this set
    /// is chosen.
    /// </summary>
    [Serializable]
    public class GardenMusicSet
    {
        public Act[] actsEnabledIn;

        public string musicTrackName;
    }

    /// <summary>
    /// Ambience counterpart of GardenMusicSet, matched against the current act in the same way.
    /// </summary>
    [Serializable]
    public class GardenAmbienceSet
    {
        public Act[] actsEnabledIn;

        public string ambienceTrackName;
    }

    /// <summary>
    /// Set and cleared only by the glitch-time handlers; while true, GetWantedMusicSet searches
    /// glitchSets and its fallback instead of musicSets.
    /// </summary>
    private bool inGlitchTime
    {
        get;
        set;
    }

    /// <summary>
    /// Gate for all track selection; it becomes true either in ReceiveEvent or when
    /// FindAndPlayCorrectMusicAndAmbience finds both playlists already loaded.
    /// </summary>
    private bool isSoundGroupLoaded
    {
        get;
        set;
    }

    /// <summary>
    /// Latch that makes AssignMusicAndAmbiencePlaylists run its body once, and lets OnDestroy reset
    /// only controllers this component has set up.
    /// </summary>
    private bool arePlaylistsAssigned
    {
        get;
        set;
    }

    /// <summary>
    /// Compared by reference with the wanted set, so the same set never retriggers its clip; null
    /// means nothing triggered yet, which makes the first trigger fade in from silence.
    /// </summary>
    private GardenMusicSet currentMusicSet
    {
        get;
        set;
    }

    /// <summary>
    /// Set by the first FadeOutAudio call; after that, further fades are ignored and
    /// FindAndPlayCorrectMusicAndAmbience changes no tracks. It is protected so a subclass can
    /// reopen playback.
    /// </summary>
    protected bool hasFadedOutAudio
    {
        get;
        set;
    }

    /// <summary>
    /// Lazily built fallback for glitch time when no glitch set lists the current act. Its act list
    /// copies every Act value, so it matches any act, and it is cached in _glitchMusicSet after the
    /// first read.
    /// </summary>
    private GardenMusicSet defaultGlitchMusicSet
    {
        get
        {
            if (_glitchMusicSet == null)
            {
                _glitchMusicSet = new GardenMusicSet();
                Act[] acts = (Act[])Enum.GetValues(typeof(Act));
                _glitchMusicSet.actsEnabledIn = new Act[acts.Length];
                for (int i = 0; i < acts.Length; i++)
                {
                    _glitchMusicSet.actsEnabledIn[i] = acts[i];
                }

                _glitchMusicSet.musicTrackName = "Glitch";
            }

            return _glitchMusicSet;
        }
    }

    private GardenAmbienceSet currentAmbienceSet
    {
        get;
        set;
    }

    /// <summary>
    /// Name of the custom event that signals the sound groups are loaded; it is the only event this
    /// receiver subscribes to.
    /// </summary>
    [MasterCustomEvent]
    public string soundGroupLoadedEventName;

    /// <summary>
    /// Searched in array order, and the first set whose actsEnabledIn contains the current act
    /// wins, so earlier entries take priority when acts overlap.
    /// </summary>
    public GardenMusicSet[] musicSets;

    public GardenAmbienceSet[] ambienceSets;

    /// <summary>
    /// May be null; GetWantedMusicSet checks for that before searching.
    /// </summary>
    public GardenMusicSet[] glitchSets;

    /// <summary>
    /// The override wins only when it is non-empty; a null or empty override falls back to the
    /// default controller name.
    /// </summary>
    public string MusicPlaylistControllerName
    {
        get
        {
            if (!string.IsNullOrEmpty(musicPlaylistControllerNameOverride))
            {
                return musicPlaylistControllerNameOverride;
            }

            return "PlaylistControllerGardenMusic";
        }
    }

    public string AmbiencePlaylistControllerName
    {
        get
        {
            if (!string.IsNullOrEmpty(ambiencePlaylistControllerNameOverride))
            {
                return ambiencePlaylistControllerNameOverride;
            }

            return "PlaylistControllerGardenAmbience";
        }
    }

    public string musicPlaylistControllerNameOverride;

    public string ambiencePlaylistControllerNameOverride;

    /// <summary>
    /// When true, OnDestroy leaves both playlists running, except when the loading screen reports a
    /// load into the overworld.
    /// </summary>
    public bool dontStopOnDestroy;

    /// <summary>
    /// When true, reaching Act.LevelOuttro fades all audio over levelOutroFadeDuration seconds.
    /// </summary>
    public bool fadeOnLevelOutro;

    public float levelOutroFadeDuration;

    /// <summary>
    /// Raised with the fade duration by the one FadeOutAudio call that actually fades.
    /// </summary>
    public static event Action<float> OnFadeOutSound;

    public float levelEndBeaconFadeDuration = 3f;

    /// <summary>
    /// Single-element list built in RegisterReceiver, handed out by GetAllEvents, and cleared in
    /// UnregisterReceiver.
    /// </summary>
    private DarkTonic.MasterAudio.AudioEventGroup[] audioEventGroups;

    private const float AMBIENCE_INITIAL_FADEIN_DURATION = 6f;

    private GardenMusicSet _glitchMusicSet;

    private const string MUSIC_PLAYLIST_NAME = "GardenMusic";

    private const string MUSIC_PLAYLIST_CONTROLLER_NAME = "PlaylistControllerGardenMusic";

    private const string AMBIENCE_PLAYLIST_NAME = "GardenAmbience";

    private const string AMBIENCE_PLAYLIST_CONTROLLER_NAME = "PlaylistControllerGardenAmbience";

    private const string GLITCH_MUSIC_TRACK_NAME = "Glitch";

    /// <summary>
    /// Seconds the music playlist takes to rise from 0 to full volume when the first music set
    /// starts on a silent controller.
    /// </summary>
    public float musicFadeInTime;

    /// <summary>
    /// Chooses the transition type that AssignMusicAndAmbiencePlaylists writes onto the music
    /// playlist: synchronized clips when true, otherwise the new clip from its last known position.
    /// </summary>
    public bool syncMusicTimes;

    /// <summary>
    /// Virtual so a subclass can add its own subscriptions after these.
    /// </summary>
    public virtual void Awake()
    {
        RegisterReceiver();
        ActManager.OnActChanged += HandleOnActChanged;
        AltTimeManager.OnEnabledGlitchTime += HandleOnEnabledGlitchTime;
        AltTimeManager.OnDisabledGlitchTime += HandleOnDisabledGlitchTime;
        EndBeacon.OnEndBeaconSequenceStarted += HandleOnEndBeaconSequenceStarted;
    }

    /// <summary>
    /// Event handlers are removed before the playlists are touched. The controller reset runs only
    /// if this component assigned the playlists, and it clears the latch first.
    /// </summary>
    public virtual void OnDestroy()
    {
        ActManager.OnActChanged -= HandleOnActChanged;
        AltTimeManager.OnEnabledGlitchTime -= HandleOnEnabledGlitchTime;
        AltTimeManager.OnDisabledGlitchTime -= HandleOnDisabledGlitchTime;
        EndBeacon.OnEndBeaconSequenceStarted -= HandleOnEndBeaconSequenceStarted;
        UnregisterReceiver();
        if (arePlaylistsAssigned)
        {
            arePlaylistsAssigned = false;
            if (!dontStopOnDestroy || GameLoadingScreen.IsLoadingIntoOverworld())
            {
                PlaylistController playlistController = PlaylistController.InstanceByName(MusicPlaylistControllerName, false);
                if (playlistController != null)
                {
                    MasterAudio.StopPlaylist(MusicPlaylistControllerName);
                    // Switching to "[No Playlist]" leaves the controller empty, so
                    // AssignMusicAndAmbiencePlaylists will switch it back on the next load.
                    MasterAudio.ChangePlaylistByName(MusicPlaylistControllerName, "[No Playlist]");
                }

                PlaylistController playlistController2 = PlaylistController.InstanceByName(AmbiencePlaylistControllerName, false);
                if (playlistController2 != null)
                {
                    MasterAudio.StopPlaylist(AmbiencePlaylistControllerName);
                    MasterAudio.ChangePlaylistByName(AmbiencePlaylistControllerName, "[No Playlist]");
                }
            }
        }
    }

    public void CheckForIllegalCustomEvents()
    {
        if (!MasterAudio.CustomEventExists(soundGroupLoadedEventName))
        {
            MasterAudio.LogWarning("GardenMusicAndAmbience is waiting for the soundGroupLoaded event '" + soundGroupLoadedEventName +
                                   "', which does not exist in Master Audio.");
        }
    }

    public IList<DarkTonic.MasterAudio.AudioEventGroup> GetAllEvents()
    {
        return audioEventGroups;
    }

    /// <summary>
    /// A received load event marks the groups loaded, assigns the playlists (which does nothing if
    /// already done), then triggers the wanted tracks.
    /// </summary>
    public void ReceiveEvent(string customEventName, Vector3 originPoint)
    {
        if (customEventName == soundGroupLoadedEventName)
        {
            isSoundGroupLoaded = true;
            AssignMusicAndAmbiencePlaylists();
            FindAndPlayCorrectMusicAndAmbience();
        }
    }

    /// <summary>
    /// The event group list is built before registering, so GetAllEvents already returns it once
    /// this component is added as a receiver.
    /// </summary>
    public void RegisterReceiver()
    {
        CreateAudioEventGroups();
        MasterAudio.AddCustomEventReceiver(this, base.transform);
    }

    public bool SubscribesToEvent(string customEventName)
    {
        return soundGroupLoadedEventName == customEventName;
    }

    public void UnregisterReceiver()
    {
        MasterAudio.RemoveCustomEventReceiver(this);
        DestroyAudioEventGroups();
    }

    private void CreateAudioEventGroups()
    {
        audioEventGroups = new DarkTonic.MasterAudio.AudioEventGroup[1];
        DarkTonic.MasterAudio.AudioEventGroup audioEventGroup = new DarkTonic.MasterAudio.AudioEventGroup();
        audioEventGroup.isCustomEvent = true;
        audioEventGroup.customEventName = soundGroupLoadedEventName;
        audioEventGroups[0] = audioEventGroup;
    }

    private void DestroyAudioEventGroups()
    {
        audioEventGroups = null;
    }

    private void HandleOnEnabledGlitchTime()
    {
        inGlitchTime = true;
        FindAndPlayCorrectMusicAndAmbience();
    }

    /// <summary>
    /// Only the flag changes here; fudgeToTime is left as the caller passed it.
    /// </summary>
    private void HandleOnDisabledGlitchTime(float endedAtTime, ref float fudgeToTime)
    {
        inGlitchTime = false;
        FindAndPlayCorrectMusicAndAmbience();
    }

    /// <summary>
    /// Selection runs before the outro fade, so the outro act's own sets are recorded first; once
    /// the fade latches, later selections do nothing.
    /// </summary>
    private void HandleOnActChanged(Act newAct)
    {
        FindAndPlayCorrectMusicAndAmbience();
        if (fadeOnLevelOutro && newAct == Act.LevelOuttro)
        {
            FadeOutAudio(levelOutroFadeDuration);
        }
    }

    private void HandleOnEndBeaconSequenceStarted()
    {
        FadeOutAudio(levelEndBeaconFadeDuration);
    }

    /// <summary>
    /// Only the first call has any effect. For example, if the end beacon fades over 3 seconds and
    /// the outro act follows, the outro fade is skipped. Every runtime sound group is faded, and
    /// each playlist is faded to 0 only if it has a current set.
    /// </summary>
    private void FadeOutAudio(float duration)
    {
        if (!hasFadedOutAudio)
        {
            List<string> runtimeSoundGroupNames = MasterAudio.RuntimeSoundGroupNames;
            for (int i = 0; i < runtimeSoundGroupNames.Count; i++)
            {
                MasterAudio.FadeOutAllOfSound(runtimeSoundGroupNames[i], duration);
            }

            if (currentMusicSet != null)
            {
                MasterAudio.FadePlaylistToVolume(MusicPlaylistControllerName, 0f, duration);
            }

            if (currentAmbienceSet != null)
            {
                MasterAudio.FadePlaylistToVolume(AmbiencePlaylistControllerName, 0f, duration);
            }

            OnFadeOutSound.CallSafe(duration);
            hasFadedOutAudio = true;
        }
    }

    /// <summary>
    /// For each controller that exists: if it is not on the garden playlist, any real playlist is
    /// stopped, the controller is switched, and its volume is set to 0 at once so the first trigger
    /// can fade in. If it is already on the garden playlist, the set whose track matches the
    /// playing clip is adopted, so selection does not restart that clip.
    /// </summary>
    private void AssignMusicAndAmbiencePlaylists()
    {
        if (arePlaylistsAssigned)
        {
            return;
        }

        // The latch is set before any work, so a later call returns early even when neither
        // controller was found.
        arePlaylistsAssigned = true;
        PlaylistController playlistController = PlaylistController.InstanceByName(MusicPlaylistControllerName, false);
        if (playlistController != null)
        {
            if (!playlistController.HasPlaylist || playlistController.CurrentPlaylist.playlistName != MUSIC_PLAYLIST_NAME)
            {
                if (playlistController.HasPlaylist && playlistController.CurrentPlaylist.playlistName != "[No Playlist]")
                {
                    MasterAudio.StopPlaylist(MusicPlaylistControllerName);
                }

                MasterAudio.ChangePlaylistByName(MusicPlaylistControllerName, MUSIC_PLAYLIST_NAME);
                MasterAudio.FadePlaylistToVolume(MusicPlaylistControllerName, 0f, 0f);
            }
            else
            {
                string currentTrackName = playlistController.GetCurrentTrackName();
                for (int i = 0; i < musicSets.Length; i++)
                {
                    if (musicSets[i].musicTrackName == currentTrackName)
                    {
                        currentMusicSet = musicSets[i];
                        break;
                    }
                }
            }

            // Applied to whichever playlist the controller now holds, whether it was just switched
            // or already in place.
            MasterAudio.Playlist currentPlaylist = playlistController.CurrentPlaylist;
            if (currentPlaylist != null)
            {
                if (syncMusicTimes)
                {
                    currentPlaylist.songTransitionType = MasterAudio.SongFadeInPosition.SynchronizeClips;
                }
                else
                {
                    currentPlaylist.songTransitionType = MasterAudio.SongFadeInPosition.NewClipFromLastKnownPosition;
                }
            }
        }

        PlaylistController playlistController2 = PlaylistController.InstanceByName(AmbiencePlaylistControllerName, false);
        if (playlistController2 != null)
        {
            if (!playlistController2.HasPlaylist || playlistController2.CurrentPlaylist.playlistName != AMBIENCE_PLAYLIST_NAME)
            {
                if (playlistController2.HasPlaylist && playlistController2.CurrentPlaylist.playlistName != "[No Playlist]")
                {
                    MasterAudio.StopPlaylist(AmbiencePlaylistControllerName);
                }

                MasterAudio.ChangePlaylistByName(AmbiencePlaylistControllerName, AMBIENCE_PLAYLIST_NAME);
                MasterAudio.FadePlaylistToVolume(AmbiencePlaylistControllerName, 0f, 0f);
            }
            else
            {
                string currentTrackName2 = playlistController2.GetCurrentTrackName();
                for (int j = 0; j < ambienceSets.Length; j++)
                {
                    if (ambienceSets[j].ambienceTrackName == currentTrackName2)
                    {
                        currentAmbienceSet = ambienceSets[j];
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// During glitch time, the first glitch set listing the current act wins, falling back to the
    /// all-acts default, so the result is never null there. Otherwise it is the first musicSets
    /// entry listing the act, or null, which stops the music playlist.
    /// </summary>
    protected virtual GardenMusicSet GetWantedMusicSet()
    {
        Act currentAct = SingletonMonoBehaviour<ActManager>.instance.currentAct;
        GardenMusicSet result = null;
        if (inGlitchTime)
        {
            if (glitchSets != null)
            {
                for (int i = 0; i < glitchSets.Length; i++)
                {
                    if (ListUtils.Contains(glitchSets[i].actsEnabledIn, currentAct))
                    {
                        result = glitchSets[i];
                        break;
                    }
                }
            }

            if (result == null)
            {
                result = defaultGlitchMusicSet;
            }
        }
        else
        {
            for (int j = 0; j < musicSets.Length; j++)
            {
                if (ListUtils.Contains(musicSets[j].actsEnabledIn, currentAct))
                {
                    result = musicSets[j];
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns null when no ambience set lists the current act, which makes the caller stop the
    /// ambience playlist.
    /// </summary>
    protected virtual GardenAmbienceSet GetWantedAmbienceSet()
    {
        GardenAmbienceSet result = null;
        Act currentAct = SingletonMonoBehaviour<ActManager>.instance.currentAct;
        for (int i = 0; i < ambienceSets.Length; i++)
        {
            if (ListUtils.Contains(ambienceSets[i].actsEnabledIn, currentAct))
            {
                result = ambienceSets[i];
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Until the load event arrives, each call checks whether both garden playlists already exist
    /// and, if so, treats the groups as loaded and assigns the controllers itself.
    /// </summary>
    protected void FindAndPlayCorrectMusicAndAmbience()
    {
        if (!isSoundGroupLoaded)
        {
            MasterAudio.Playlist playlist = MasterAudio.GrabPlaylist(MUSIC_PLAYLIST_NAME, false);
            MasterAudio.Playlist playlist2 = MasterAudio.GrabPlaylist(AMBIENCE_PLAYLIST_NAME, false);
            if (playlist != null && playlist2 != null)
            {
                isSoundGroupLoaded = true;
                AssignMusicAndAmbiencePlaylists();
            }
        }

        if (isSoundGroupLoaded && !hasFadedOutAudio)
        {
            GardenMusicSet wantedMusicSet = GetWantedMusicSet();
            GardenAmbienceSet wantedAmbienceSet = GetWantedAmbienceSet();
            // Ambience is resolved before music; each side changes only when its wanted set
            // differs by reference from the recorded one.
            if (currentAmbienceSet != wantedAmbienceSet)
            {
                if (wantedAmbienceSet != null)
                {
                    MasterAudio.TriggerPlaylistClip(AmbiencePlaylistControllerName, wantedAmbienceSet.ambienceTrackName);
                    // Only the first set after nothing was playing gets a fade-in, and only if the
                    // controller is silent. For example, after AssignMusicAndAmbiencePlaylists set
                    // volume 0, the ambience snaps to 0 and then rises to 1 over 6 seconds.
                    if (currentAmbienceSet == null)
                    {
                        PlaylistController playlistController = PlaylistController.InstanceByName(AmbiencePlaylistControllerName, false);
                        if (playlistController._playlistVolume <= 0f)
                        {
                            MasterAudio.FadePlaylistToVolume(AmbiencePlaylistControllerName, 0f, 0f);
                            MasterAudio.FadePlaylistToVolume(AmbiencePlaylistControllerName, 1f, 6f);
                        }
                    }
                }
                else
                {
                    MasterAudio.StopPlaylist(AmbiencePlaylistControllerName);
                }

                // Recorded even when the playlist was stopped, so null again means nothing is
                // playing and the next set will fade in.
                currentAmbienceSet = wantedAmbienceSet;
            }

            if (currentMusicSet != wantedMusicSet)
            {
                if (wantedMusicSet != null)
                {
                    MasterAudio.TriggerPlaylistClip(MusicPlaylistControllerName, wantedMusicSet.musicTrackName);
                    // Same fade-in rule as ambience, but lasting musicFadeInTime; with
                    // musicFadeInTime 2, the music rises from 0 to 1 over 2 seconds.
                    if (currentMusicSet == null)
                    {
                        PlaylistController pc = PlaylistController.InstanceByName(MusicPlaylistControllerName, false);
                        if (pc._playlistVolume <= 0f)
                        {
                            MasterAudio.FadePlaylistToVolume(MusicPlaylistControllerName, 0f, 0f);
                            MasterAudio.FadePlaylistToVolume(MusicPlaylistControllerName, 1f, musicFadeInTime);
                        }
                    }
                }
                else
                {
                    MasterAudio.StopPlaylist(MusicPlaylistControllerName);
                }

                currentMusicSet = wantedMusicSet;
            }
        }
    }
}
