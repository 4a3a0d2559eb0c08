/*
 * Holds a list of GameObjects set in the inspector as one group.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorGroupArray : MonoBehaviour
{
	public List<GameObject> colourGroup;
}
