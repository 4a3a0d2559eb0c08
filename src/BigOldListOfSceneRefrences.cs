/*
 * Inspector-assigned arrays of garden and memory sequence data; no behaviour.
 */
using UnityEngine;

public class BigOldListOfSceneRefrences : MonoBehaviour
{
	public GardenData[] gardens;

	public MemorySequenceData[] memories;
}
