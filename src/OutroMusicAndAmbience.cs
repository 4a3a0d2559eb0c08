/*
 * Plays outro music, switched to credits music while the credits roll, through the same two
 * MasterAudio playlist controllers as the outro map, and keeps the ambience controller stopped. As
 * a MasterAudio custom event receiver it waits for the configured load event, then assigns both
 * playlists and lets FindAndPlayCorrectMusicAndAmbience trigger the wanted clip. The Credits start
 * event sets isInCredits and reruns that choice; the stopping event fades the music to zero over
 * the given duration. Disabling stops and clears both controllers if the load event arrived, drops
 * the Credits handlers and unregisters.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class OutroMusicAndAmbience : MonoBehaviour, ICustomEventReceiver
{
    public const string MUSIC_PLAYLIST_NAME = "OutroMusic";
    public const string MUSIC_PLAYLIST_CONTROLLER_NAME = "PlaylistControllerMusic";
    public const string AMBIENCE_PLAYLIST_NAME = "OutroAmbience";
    public const string AMBIENCE_PLAYLIST_CONTROLLER_NAME = "PlaylistControllerAmbience";

    /// <summary>
    /// Clip names in the outro music playlist: Outro before the credits start and Credits after.
    /// </summary>
    public const string OUTRO_MUSIC = "Outro";
    public const string CREDITS_MUSIC = "Credits";

    [MasterCustomEvent]
    public string soundGroupLoadedEventName;

    private AudioEventGroup[] audioEventGroups;

    private bool isSoundGroupLoaded { get; set; }

    private string currentMusic
    {
        get; set;
    }

    private string currentAmbience
    {
        get; set;
    }

    /// <summary>
    /// Set by the credits start handler and never cleared here. If the credits start before the
    /// load event, the flag is kept and the first choice after loading is already the credits
    /// music.
    /// </summary>
    private bool isInCredits { get; set; }

    public void OnEnable()
    {
        RegisterReceiver();

        // The static Credits events are subscribed on enable and removed in OnDisable, so a
        // disabled instance receives neither.
        Credits.OnCreditsStarted += HandleOnCreditsStarted;
        Credits.OnCreditsStopping += HandleOnCreditsStopping;
    }

    public void OnDisable()
    {
        if (isSoundGroupLoaded)
        {
            PlaylistController mcontroller = PlaylistController.InstanceByName(MUSIC_PLAYLIST_CONTROLLER_NAME);
            if (mcontroller != null)
            {
                MasterAudio.StopPlaylist(MUSIC_PLAYLIST_CONTROLLER_NAME);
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

        Credits.OnCreditsStarted -= HandleOnCreditsStarted;
        Credits.OnCreditsStopping -= HandleOnCreditsStopping;

        UnregisterReceiver();
    }

    private void HandleOnCreditsStarted()
    {
        isInCredits = true;
        // Before the load event this call changes nothing, since
        // FindAndPlayCorrectMusicAndAmbience checks isSoundGroupLoaded.
        FindAndPlayCorrectMusicAndAmbience();
    }

    private void HandleOnCreditsStopping(float duration)
    {
        // Fades only the music controller; ambience is already stopped. Example: a duration of 3
        // brings music from its current volume to 0 over 3 seconds.
        MasterAudio.FadePlaylistToVolume(MUSIC_PLAYLIST_CONTROLLER_NAME, 0, duration);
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
            // From here on, OnDisable will also stop and clear both controllers.
            isSoundGroupLoaded = true;

            MasterAudio.ChangePlaylistByName(
                MUSIC_PLAYLIST_CONTROLLER_NAME, MUSIC_PLAYLIST_NAME);
            MasterAudio.FadePlaylistToVolume(
                MUSIC_PLAYLIST_CONTROLLER_NAME, 1, 0);

            MasterAudio.ChangePlaylistByName(
                AMBIENCE_PLAYLIST_CONTROLLER_NAME, AMBIENCE_PLAYLIST_NAME);
            MasterAudio.FadePlaylistToVolume(
                AMBIENCE_PLAYLIST_CONTROLLER_NAME, 1, 0);

            FindAndPlayCorrectMusicAndAmbience();
        }
    }

    public void RegisterReceiver()
    {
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
            // Empty ambience means stop. On the first call currentAmbience is null and differs
            // from the empty string, so StopPlaylist runs and the empty name is recorded; later
            // calls see equal values and skip it.
            string desiredAmbience = string.Empty;
            string desiredMusic = OUTRO_MUSIC;

            // Example: before the credits the wanted music is Outro; once isInCredits is true it
            // becomes Credits, which differs from currentMusic and triggers that clip once.
            if (isInCredits)
            {
                desiredMusic = CREDITS_MUSIC;
            }
            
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
}
