/// <summary>
/// Something that plays from a start time on a chosen clock, so sync markers can set where it
/// starts.
/// </summary>
public interface IConfigurableStartTime
{
    float StartTime { get; set; }
    TimeType TimeScale { get; set; }
}
