using DarkTonic.MasterAudio;

using UnityEngine;

/// <summary>
/// Plays intro ambience at boot and lives until the first level load finishes.
/// </summary>
public class BootAudio : MonoBehaviour
{
	// ============================================================================================================

	void Awake()
	{
		GameLoadingScreen.OnGlobalSceneLoaded	+= HandleOnGlobalSceneLoaded;
		GameLoadingScreen.OnLoadSceneFinished	+= HandleOnLoadSceneFinished;

		// Keep the boot audio alive across scene loads
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		GameLoadingScreen.OnGlobalSceneLoaded	-= HandleOnGlobalSceneLoaded;
		GameLoadingScreen.OnLoadSceneFinished	-= HandleOnLoadSceneFinished;
	}

	void HandleOnLoadSceneFinished(SceneReference[] loadedScenes)
	{
		// Destroy self if we have just loaded a level. (We want the sounds to live through global scene load)
		Destroy(gameObject);
	}

	void HandleOnGlobalSceneLoaded()
	{
		// Switches the playlist without starting it, then triggers the loop clip by name.
		MasterAudio.ChangePlaylistByName( "PlaylistControllerAmbience", "IntroAmbience", false);
        MasterAudio.TriggerPlaylistClip("PlaylistControllerAmbience", "Intro_Loop");
	}
}
