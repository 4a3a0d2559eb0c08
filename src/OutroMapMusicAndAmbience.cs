/*
 * Plays the outro map's music and ambience through two MasterAudio playlist controllers once a
 * configured custom event reports that the sound group has loaded. Enabling registers the
 * component as a custom event receiver. ReceiveEvent then loads both playlists at full volume, and
 * FindAndPlayCorrectMusicAndAmbience triggers the map music and ambience clips. After a clip has
 * been triggered, Update reapplies the inspector volumes every frame. Disabling stops both
 * controllers and clears their playlists only if the event arrived, then unregisters.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class OutroMapMusicAndAmbience : MonoBehaviour, ICustomEventReceiver
{
    public const string MUSIC_PLAYLIST_NAME = "OutroMapMusic";
    public const string MUSIC_PLAYLIST_CONTROLLER_NAME = "PlaylistControllerMusic";
    public const string AMBIENCE_PLAYLIST_NAME = "OutroMapAmbience";
    public const string AMBIENCE_PLAYLIST_CONTROLLER_NAME = "PlaylistControllerAmbience";

    public const string OUTRO_MUSIC = "MapMusic";
    public const string OUTRO_AMBIENCE = "MapAmbience";

    [MasterCustomEvent]
    public string soundGroupLoadedEventName;

    /// <summary>
    /// Single-entry list built by RegisterReceiver and set to null by UnregisterReceiver;
    /// GetAllEvents hands it to MasterAudio.
    /// </summary>
    private AudioEventGroup[] audioEventGroups;

    /// <summary>
    /// Set true in ReceiveEvent and never set back here; it gates
    /// FindAndPlayCorrectMusicAndAmbience and the cleanup in OnDisable.
    /// </summary>
    private bool isSoundGroupLoaded { get; set; }

    /// <summary>
    /// Applied in Update every frame with zero fade time, so editing either value takes effect on
    /// the next frame.
    /// </summary>
    public float ambienceVolume = 1.0f;
    public float musicVolume = 1.0f;

    /// <summary>
    /// Name of the last clip triggered on each controller, null until the first trigger. It is
    /// compared with the wanted clip so an unchanged choice is not retriggered, and Update reads it
    /// to know when to apply volumes.
    /// </summary>
    private string currentMusic
    {
        get; set;
    }

    private string currentAmbience
    {
        get; set;
    }


    public void OnEnable()
    {
        RegisterReceiver();
    }

    public void OnDisable()
    {
        // Skipped before the load event, when this component has not changed either controller's
        // playlist.
        if (isSoundGroupLoaded)
        {
            PlaylistController mcontroller = PlaylistController.InstanceByName(MUSIC_PLAYLIST_CONTROLLER_NAME);
            // InstanceByName yields null when no controller has that name, and the calls are then
            // skipped.
            if (mcontroller != null)
            {
                MasterAudio.StopPlaylist(MUSIC_PLAYLIST_CONTROLLER_NAME);
                // Stopping first and then switching to "[No Playlist]" leaves the controller
                // silent with no playlist assigned.
                MasterAudio.ChangePlaylistByName(
                    MUSIC_PLAYLIST_CONTROLLER_NAME, "[No Playlist]");
            }

            PlaylistController acontroller = PlaylistController.InstanceByName(AMBIENCE_PLAYLIST_CONTROLLER_NAME);
            if (acontroller != null)
            {
                MasterAudio.StopPlaylist(AMBIENCE_PLAYLIST_CONTROLLER_NAME);
                MasterAudio.ChangePlaylistByName(
                    AMBIENCE_PLAYLIST_CONTROLLER_NAME, "[No Playlist]");
            }
        }

        UnregisterReceiver();
    }


    public void CheckForIllegalCustomEvents()
    {
        if (!MasterAudio.CustomEventExists(this.soundGroupLoadedEventName))
        {
            MasterAudio.LogWarning("IntroMusicAndAmbience is waiting for the soundGroupLoaded event '" + this.soundGroupLoadedEventName + "', which does not exist in Master Audio.");
        }
    }

    public IList<AudioEventGroup> GetAllEvents()
    {
        return this.audioEventGroups;
    }

    public void ReceiveEvent(string customEventName, Vector3 originPoint)
    {
        if (customEventName == soundGroupLoadedEventName)
        {
            isSoundGroupLoaded = true;

            MasterAudio.ChangePlaylistByName(
                MUSIC_PLAYLIST_CONTROLLER_NAME, MUSIC_PLAYLIST_NAME);
            MasterAudio.FadePlaylistToVolume(
                MUSIC_PLAYLIST_CONTROLLER_NAME, 1, 0);

            MasterAudio.ChangePlaylistByName(
                AMBIENCE_PLAYLIST_CONTROLLER_NAME, AMBIENCE_PLAYLIST_NAME);
            MasterAudio.FadePlaylistToVolume(
                AMBIENCE_PLAYLIST_CONTROLLER_NAME, 1, 0);

            // Runs after both playlists are assigned, so the clip names can be found in them.
            FindAndPlayCorrectMusicAndAmbience();
        }
    }

    public void RegisterReceiver()
    {
        // Groups are built before the receiver is added so GetAllEvents already returns the event
        // name.
        this.CreateAudioEventGroups();
        MasterAudio.AddCustomEventReceiver(this, this.transform);
    }
    public bool SubscribesToEvent(string customEventName)
    {
        return this.soundGroupLoadedEventName == customEventName;
    }

    public void UnregisterReceiver()
    {
        MasterAudio.RemoveCustomEventReceiver(this);
        this.DestroyAudioEventGroups();
    }


    private void CreateAudioEventGroups()
    {
        this.audioEventGroups = new AudioEventGroup[1];
        AudioEventGroup audioEventGroup = new AudioEventGroup();
        audioEventGroup.isCustomEvent = true;
        audioEventGroup.customEventName = this.soundGroupLoadedEventName;
        this.audioEventGroups[0] = audioEventGroup;
    }

    private void DestroyAudioEventGroups()
    {
        this.audioEventGroups = null;
    }

    private void FindAndPlayCorrectMusicAndAmbience()
    {
        if (isSoundGroupLoaded)
        {
            string desiredAmbience = OUTRO_AMBIENCE;
            string desiredMusic = OUTRO_MUSIC;
            
            // On the first call currentAmbience is null, so the clip is triggered and recorded;
            // later calls find the names equal and do nothing.
            if(currentAmbience != desiredAmbience)
            {
                if (!string.IsNullOrEmpty(desiredAmbience))
                {
                    MasterAudio.TriggerPlaylistClip(AMBIENCE_PLAYLIST_CONTROLLER_NAME, desiredAmbience);
                }
                else
                {
                    MasterAudio.StopPlaylist(AMBIENCE_PLAYLIST_CONTROLLER_NAME);
                }
                currentAmbience = desiredAmbience;
            }

            if(currentMusic != desiredMusic)
            {
                if (!string.IsNullOrEmpty(desiredMusic))
                {
                    MasterAudio.TriggerPlaylistClip(MUSIC_PLAYLIST_CONTROLLER_NAME, desiredMusic);
                }
                else
                {
                    MasterAudio.StopPlaylist(MUSIC_PLAYLIST_CONTROLLER_NAME);
                }
                currentMusic = desiredMusic;
            }
        }
    }

    void Update()
    {
        if (!string.IsNullOrEmpty(currentAmbience))
        {
            MasterAudio.FadePlaylistToVolume(AMBIENCE_PLAYLIST_CONTROLLER_NAME, ambienceVolume, 0);
        }
        if (!string.IsNullOrEmpty(currentMusic))
        {
            MasterAudio.FadePlaylistToVolume(MUSIC_PLAYLIST_CONTROLLER_NAME, musicVolume, 0);
        }
    }
}
