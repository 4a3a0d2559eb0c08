/*
 * Adds an empty component type with no fields or logic.
 */
using UnityEngine;

public class PerformanceLight : MonoBehaviour {}
