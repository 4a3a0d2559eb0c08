/*
 * Holds editor references to the header and item line prefabs, plus the header and item instances,
 * which are fixed in the editor. ColumnsToRead defaults to just "Name".
 */
using System;
using UnityEngine;

public class CreditsSection : MonoBehaviour
{
	[Serializable]
	public class CreditsLineItemEditorReference : EditorPathReference<CreditsLineItem>
	{
	}

	
	public CreditsLineItemEditorReference headerPrefab;
	public CreditsLineItemEditorReference itemPrefab;

	[SerializeField]
	[ConstInEditor]
	private CreditsLineItem header;
	[SerializeField]
	[ConstInEditor]
	private CreditsLineItem[] items;
	
	
	public string[] ColumnsToRead = new string[] { "Name" };
}
