/*
 * A MonoBehaviour with no fields, whose Start and Update do nothing.
 */
using UnityEngine;

public class UIButterfliesTarget : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
