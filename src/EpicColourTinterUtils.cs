/// <summary>
/// Extension method that calls SetColour only when the tinter compares as not null.
/// </summary>
public static class EpicColourTinterUtils
{
	public static void SafeSetColour(this EpicColourTinter tinter, UnityEngine.Color colour)
	{
		if (tinter != null)
		{
			tinter.SetColour(colour);
		}
	}
}
