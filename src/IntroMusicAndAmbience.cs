/*
 * Plays intro music and ambience on two Master Audio playlist controllers once a
 * sound-group-loaded custom event arrives. Music stays on the intro loop until the game enters the
 * intro cinematic state; after that it plays a cutscene track that IntroSFXEventPlayer can
 * replace, and that class can also fade either playlist to silence. Every change goes through
 * FindAndPlayCorrectMusicAndAmbience, which triggers a clip only when the wanted name differs from
 * the recorded one.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

public class IntroMusicAndAmbience : MonoBehaviour, ICustomEventReceiver
{
	[MasterCustomEvent]
	public string soundGroupLoadedEventName;

	private bool isSoundGroupLoaded
	{
		get;
		set;
	}

	private string currentMusic
	{
		get;
		set;
	}

	private string currentAmbience
	{
		get;
		set;
	}

	/// <summary>
	/// Latched: once the Cine_Intro state is seen it stays true, even after later state changes.
	/// </summary>
	private bool inCutscene
	{
		get;
		set;
	}

	/// <summary>
	/// Reset to the first cutscene track on each enable and replaced by OnMusicChange; it is read
	/// only while inCutscene is true.
	/// </summary>
	private string cutsceneMusicTrack
	{
		get;
		set;
	}

	private DarkTonic.MasterAudio.AudioEventGroup[] audioEventGroups;

	public const string MUSIC_PLAYLIST_NAME = "IntroMusic";

	public const string MUSIC_PLAYLIST_CONTROLLER_NAME = "PlaylistControllerMusic";

	public const string AMBIENCE_PLAYLIST_NAME = "IntroAmbience";

	public const string AMBIENCE_PLAYLIST_CONTROLLER_NAME = "PlaylistControllerAmbience";

	public const string INTRO_MUSIC_LOOP = "Intro_Loop";

	public const string INTRO_MUSIC_CUTSCENE = "Intro_Cutscene_P1";

	public const string INTRO_AMBIENCE_LOOP = "Intro_Loop";

	public void OnEnable()
	{
		cutsceneMusicTrack = "Intro_Cutscene_P1";
		RegisterReceiver();
		GameStateManager.OnStateChanged += HandleOnStateChanged;
		IntroSFXEventPlayer.OnMusicChange += HandleOnMusicChange;
		IntroSFXEventPlayer.OnFadeMusic += HandleOnFadeMusic;
		IntroSFXEventPlayer.OnFadeAmbience += HandleOnFadeAmbience;
	}

	/// <summary>
	/// Controllers are stopped and emptied only if the load event arrived while this component was
	/// enabled.
	/// </summary>
	public void OnDisable()
	{
		if (isSoundGroupLoaded)
		{
			PlaylistController musicController = PlaylistController.InstanceByName(MUSIC_PLAYLIST_CONTROLLER_NAME, false);
			if (musicController != null)
			{
				MasterAudio.StopPlaylist(MUSIC_PLAYLIST_CONTROLLER_NAME);
				MasterAudio.ChangePlaylistByName(MUSIC_PLAYLIST_CONTROLLER_NAME, "[No Playlist]");
			}

			PlaylistController ambienceController = PlaylistController.InstanceByName(AMBIENCE_PLAYLIST_CONTROLLER_NAME, false);
			if (ambienceController != null)
			{
				MasterAudio.StopPlaylist(AMBIENCE_PLAYLIST_CONTROLLER_NAME);
				MasterAudio.ChangePlaylistByName(AMBIENCE_PLAYLIST_CONTROLLER_NAME, "[No Playlist]");
			}
		}

		GameStateManager.OnStateChanged -= HandleOnStateChanged;
		IntroSFXEventPlayer.OnMusicChange -= HandleOnMusicChange;
		IntroSFXEventPlayer.OnFadeMusic -= HandleOnFadeMusic;
		IntroSFXEventPlayer.OnFadeAmbience -= HandleOnFadeAmbience;
		UnregisterReceiver();
	}

	private void HandleOnFadeMusic(float duration)
	{
		MasterAudio.FadePlaylistToVolume(MUSIC_PLAYLIST_CONTROLLER_NAME, 0f, duration);
	}

	private void HandleOnFadeAmbience(float duration)
	{
		MasterAudio.FadePlaylistToVolume(AMBIENCE_PLAYLIST_CONTROLLER_NAME, 0f, duration);
	}

	/// <summary>
	/// The new track plays at once only during the cutscene; before that it is stored and used when
	/// the cutscene starts.
	/// </summary>
	private void HandleOnMusicChange(string musicTrackName)
	{
		cutsceneMusicTrack = musicTrackName;
		FindAndPlayCorrectMusicAndAmbience();
	}

	/// <summary>
	/// The OR keeps inCutscene true once set, so leaving Cine_Intro does not return the music to
	/// the loop.
	/// </summary>
	private void HandleOnStateChanged(GameStateManager.State state)
	{
		inCutscene = inCutscene || state == GameStateManager.State.Cine_Intro;
		FindAndPlayCorrectMusicAndAmbience();
	}

	public void CheckForIllegalCustomEvents()
	{
		if (!MasterAudio.CustomEventExists(soundGroupLoadedEventName))
		{
			MasterAudio.LogWarning("IntroMusicAndAmbience is waiting for the soundGroupLoaded event '" + soundGroupLoadedEventName +
			                       "', which does not exist in Master Audio.");
		}
	}

	public IList<DarkTonic.MasterAudio.AudioEventGroup> GetAllEvents()
	{
		return audioEventGroups;
	}

	/// <summary>
	/// The music controller is always switched and set to full volume at once. The ambience
	/// controller is switched only if it holds another playlist; otherwise its playing clip is
	/// adopted as current, so the loop is not restarted.
	/// </summary>
	public void ReceiveEvent(string customEventName, Vector3 originPoint)
	{
		if (customEventName == soundGroupLoadedEventName)
		{
			isSoundGroupLoaded = true;
			MasterAudio.ChangePlaylistByName(MUSIC_PLAYLIST_CONTROLLER_NAME, MUSIC_PLAYLIST_NAME);
			MasterAudio.FadePlaylistToVolume(MUSIC_PLAYLIST_CONTROLLER_NAME, 1f, 0f);
			PlaylistController ambienceController = PlaylistController.InstanceByName(AMBIENCE_PLAYLIST_CONTROLLER_NAME, true);
			if (ambienceController.PlaylistName != AMBIENCE_PLAYLIST_NAME)
			{
				MasterAudio.ChangePlaylistByName(AMBIENCE_PLAYLIST_CONTROLLER_NAME, AMBIENCE_PLAYLIST_NAME);
			}
			else
			{
				currentAmbience = ambienceController.GetCurrentTrackName();
			}

			MasterAudio.FadePlaylistToVolume(AMBIENCE_PLAYLIST_CONTROLLER_NAME, 1f, 0f);
			FindAndPlayCorrectMusicAndAmbience();
		}
	}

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

	/// <summary>
	/// Ambience always wants the loop. Music wants the loop unless in the cutscene, where it wants
	/// cutsceneMusicTrack, and an empty or null name stops the music playlist. For example, the
	/// first call triggers the loop and entering Cine_Intro triggers the cutscene track. A later
	/// change to the same name triggers nothing.
	/// </summary>
	private void FindAndPlayCorrectMusicAndAmbience()
	{
		if (isSoundGroupLoaded)
		{
			string ambienceTrack = "Intro_Loop";
			string musicTrack = "Intro_Loop";
			if (inCutscene)
			{
				musicTrack = cutsceneMusicTrack;
			}

			if (currentAmbience != ambienceTrack)
			{
				if (!string.IsNullOrEmpty(ambienceTrack))
				{
					MasterAudio.TriggerPlaylistClip(AMBIENCE_PLAYLIST_CONTROLLER_NAME, ambienceTrack);
				}
				else
				{
					MasterAudio.StopPlaylist(AMBIENCE_PLAYLIST_CONTROLLER_NAME);
				}

				currentAmbience = ambienceTrack;
			}

			if (currentMusic != musicTrack)
			{
				if (!string.IsNullOrEmpty(musicTrack))
				{
					MasterAudio.TriggerPlaylistClip(MUSIC_PLAYLIST_CONTROLLER_NAME, musicTrack);
				}
				else
				{
					MasterAudio.StopPlaylist(MUSIC_PLAYLIST_CONTROLLER_NAME);
				}

				currentMusic = musicTrack;
			}
		}
	}
}
