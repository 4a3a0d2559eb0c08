using System;

namespace DownloadGoogleSpreadsheet
{
    /// <summary>
    /// The spreadsheet a listener is filled from, kept on the listener's component. Downloading is
    /// an editor step, so the running game reads nothing from it.
    /// </summary>
    [Serializable]
    public class SpreadSheetData
    {
    }
}
