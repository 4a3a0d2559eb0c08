/*
 * An empty PropertyAttribute, allowed on any target, that carries no data.
 */
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.All)]
public class TimeDisplayAttribute : PropertyAttribute {}
