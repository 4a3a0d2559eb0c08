/*
 * Unlocks Steam achievements by looking up the ID at each Achievement's integer index in the array
 * given to the constructor.
 */
using Facepunch.Steamworks;

/// <summary>
/// Implementation of the SteamAchievementsHandler
/// </summary>
public class SteamAchievementsHandler : PlatformAchievementsHandler
{
	#region Fields
	private string[] steamAchievementIDs = null;
	#endregion
	
	public SteamAchievementsHandler(string[] steamAchievementIDs)
	{
		this.steamAchievementIDs = steamAchievementIDs;
	}
	
	#region PlatformAchievementsHandler
	public override void Init()
	{
	}
	#endregion
	
	public override void UnlockAchievement(Achievement achievement)
	{
		string steamID = steamAchievementIDs[(int)achievement];
		Client client = Client.Instance;
		// With no Steam client instance, the unlock is dropped without error.
		if (client != null) {
			client.Achievements.Trigger(steamID);
		}
	}
}
