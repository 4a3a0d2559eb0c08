/*
 * Empty component that other code looks for and uses as a weighted tracking target in camera
 * shots.
 */
using UnityEngine;

public class CameraTargetWeight : MonoBehaviour
{
}
