/// <summary>
/// One moment of controller vibration for the left and right motors: overall amplitude, the
/// low/high band amplitudes and the low/high frequencies (the band values serve HD rumble).
/// </summary>
public class VibrationSample
{
    public struct Motor
    {
        public float amp;
        public float loAmp;
        public float hiAmp;
        public float loFreq;
        public float hiFreq;
    }

    public Motor left;
    public Motor right;

    public void CopyLeftToRight()
    {
        right = left;
    }
}
