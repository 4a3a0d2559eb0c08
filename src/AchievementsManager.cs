/*
 * Forwards achievement unlocks to a single platform handler chosen in Awake: demo builds get an
 * unsupported handler, all other builds a Steam handler built from SteamAchievementIDs. The
 * handler is initialised right after it is created and deinitialised in OnDestroy before the
 * reference is dropped.
 */
using UnityEngine;



public class AchievementsManager : SingletonMonoBehaviour<AchievementsManager>, DownloadGoogleSpreadsheet.ISpreadSheetDownloadTableListener
{
    #region Fields
    private PlatformAchievementsHandler platformAchievementsHandler = null;
    #endregion

    #region config
    public string TableHeader = "Achievement";
    public string PS4Header = "PS4_ID";
    public string SteamHeader = "SteamID";
    public string XboxHeader = "XboxID";
    public DownloadGoogleSpreadsheet.SpreadSheetData spreadsheetData;
    #endregion

    #region level achievements
    [EnumBackedArray(typeof(Achievement))]
    public int[] PS4TrophyIDs;

    /// <summary>
    /// Indexed by the Achievement enum's integer value (the Steam handler reads
    /// steamAchievementIDs[(int)achievement]), so entries must follow the enum's order.
    /// </summary>
    [EnumBackedArray(typeof(Achievement))]
    public string[] SteamAchievementIDs;

    [EnumBackedArray(typeof(Achievement))]
    public string[] XboxAchievementIDs;
    #endregion

    #region MonoBehaviour
    protected override void Awake()
    {
        base.Awake();
        if (DemoBuildData.IsDemoBuild)
        {
            platformAchievementsHandler = new UnsupportedAchievementsHandler();
        }
        else
        {
            platformAchievementsHandler = new SteamAchievementsHandler(SteamAchievementIDs);
        }
        // UnlockAchievement calls the handler directly, so it depends on Awake having run first.
        platformAchievementsHandler.Init();
    }

    protected override void OnDestroy()
    {
        platformAchievementsHandler.Deinit();
        platformAchievementsHandler = null;
        base.OnDestroy();
    }
    #endregion

    #region Public Methods
    public void UnlockAchievement(Achievement achievement)
    {
        platformAchievementsHandler.UnlockAchievement(achievement);
    }
    #endregion

    #region ISpreadSheetDownloadTableListener
    public void ProcessCSV(CSVDataTable downloadedData)
    {
    }
    #endregion
}
