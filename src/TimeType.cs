/// <summary>
/// The game's clocks. The values index StageTimeManager.time, so the order is that of its eight
/// slots: the two shader clocks sit at 2 and 3, where the array holds GlobalShaderTime objects, and
/// NONE takes the last slot. StageTimeBlockers keeps one slot for each clock before NONE.
/// </summary>
public enum TimeType
{
    StageTime,
    RealTime,
    ShaderTimeStageTimeScaled,
    ShaderTimeFrameTimeScaled,
    GlobalTime,
    AltTime_Glitch,
    /// <summary>
    /// Stage time plus glitch time, recombined every frame.
    /// </summary>
    AltTime_GameTime,
    NONE,

    Realtime = RealTime,
    /// <summary>
    /// The shader clock: it follows stage time but never stands still, which is what the ocean
    /// waves run on.
    /// </summary>
    ContinuousSceneTime = ShaderTimeFrameTimeScaled,
    /// <summary>
    /// Stage time offset by glitch time.
    /// </summary>
    AltTime_GlitchedOffset = AltTime_GameTime,
}
