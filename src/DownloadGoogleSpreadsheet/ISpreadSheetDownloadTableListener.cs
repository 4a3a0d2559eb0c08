namespace DownloadGoogleSpreadsheet
{
    /// <summary>
    /// Implemented by components that fill themselves from a downloaded spreadsheet table
    /// (credits, achievement ids); the download hands each table over through ProcessCSV.
    /// </summary>
    public interface ISpreadSheetDownloadTableListener
    {
        void ProcessCSV(CSVDataTable downloadedData);
    }
}
