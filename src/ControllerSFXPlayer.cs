/*
 * Offers a platform-support flag fixed at false and a play method whose empty body plays nothing
 * for any name.
 */
using DarkTonic.MasterAudio;
// The controller SFX has been disabled
public static class ControllerSFXPlayer
{
	// ============================================================================================================

	public const bool IsSupportedOnPlatform						= false;

	public static void PlayControllerSound(string soundName)
	{
	}
}
