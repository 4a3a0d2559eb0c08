/*
 * An empty component marked as an IEditModeBehaviour, with no fields or logic.
 */
using UnityEngine;

public class CheckPlayMakerVariables : MonoBehaviour, IEditModeBehaviour
{
}
