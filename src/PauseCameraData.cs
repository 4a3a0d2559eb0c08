using System;

/// <summary>
/// How the pause menu frames a garden; each GardenData carries one.
/// </summary>
[Serializable]
public class PauseCameraData
{
}
