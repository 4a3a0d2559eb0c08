/*
 * Pairs each CreditsSection with a table heading and holds table names and spreadsheet data.
 * Downloaded tables arrive through the spreadsheet table listener interface.
 */
using System;
using DownloadGoogleSpreadsheet;
using UnityEngine;

[ExecuteInEditMode]
public class CreditsLayout : MonoBehaviour, ISpreadSheetDownloadTableListener
{
	[Serializable]
	public struct SectionData
	{
		public CreditsSection section;
		public string tableHeading;
	}

	public SectionData[] sections;

	[ConstInEditor]
	public string[] tables = new string[0];

	public SpreadSheetData spreadsheetData;

	public void ProcessCSV(CSVDataTable downloadedData)
	{
	}
}
