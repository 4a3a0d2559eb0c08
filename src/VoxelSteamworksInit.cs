using Facepunch.Steamworks;

/// <summary>
/// What Steam reports about the installed build; both read empty while no Steam client runs.
/// </summary>
public static class VoxelSteamworksInit
{
    public static string BuildID
    {
        get { return Client.Instance != null ? Client.Instance.BuildId.ToString() : string.Empty; }
    }

    public static string Branch
    {
        get { return Client.Instance != null ? Client.Instance.BetaName : string.Empty; }
    }
}
