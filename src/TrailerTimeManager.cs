/// <summary>
/// Whether the stage-time clock overlay used when capturing trailers shows (a debug option).
/// </summary>
public class TrailerTimeManager : SingletonMonoBehaviour<TrailerTimeManager>
{
    public bool showTrailerTime;
}
