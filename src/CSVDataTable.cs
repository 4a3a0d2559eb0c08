/// <summary>
/// One downloaded spreadsheet table, as handed to ISpreadSheetDownloadTableListener.ProcessCSV.
/// The game's listeners read nothing from it at run time.
/// </summary>
public class CSVDataTable
{
}
