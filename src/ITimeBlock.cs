/// <summary>
/// A limit on a clock: time cannot pass GetTimeOfBlock, and resistance ramps up over
/// GetBlockRange before it.
/// </summary>
public interface ITimeBlock
{
    float GetTimeOfBlock();
    FloatRange GetBlockRange();
    float GetForwardsBlockRatioAtTime(float value);
    float GetBackwardsBlockRatioAtTime(float value);
}
