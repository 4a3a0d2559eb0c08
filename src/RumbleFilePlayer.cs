/// <summary>
/// Plays a RumbleFile at a caller-set playbackHead and volume. The constructor reads the noise
/// settings of all five curves, so each curve must be set. IsCurrentSampleValid needs a positive
/// duration and a playbackHead between 0 and that duration inclusive. GetCurrentValue evaluates the
/// five curves at playbackHead into the left channel and copies it to the right. Each channel's
/// noise player then refreshes, given the curve value for percentage noise, and its separate left
/// and right noise is added. Volume then scales only the three amplitudes: at volume 0.5, an amp of
/// 0.8 plus noise 0.1 becomes 0.45, while the frequencies keep their values.
/// </summary>
public class RumbleFilePlayer
{
	private RumbleFile rumbleFile;

	private RumbleNoisePlayer ampNoise;

	private RumbleNoisePlayer loAmpNoise;

	private RumbleNoisePlayer hiAmpNoise;

	private RumbleNoisePlayer loFreqNoise;

	private RumbleNoisePlayer hiFreqNoise;

	private VibrationSample vibrationSample;

	public float volume;

	public float playbackHead;

	public RumbleFilePlayer(RumbleFile rumbleFile)
	{
		this.rumbleFile = rumbleFile;
		volume = 1f;
		vibrationSample = new VibrationSample();
		ampNoise = new RumbleNoisePlayer(rumbleFile.ampCurve.noise);
		loAmpNoise = new RumbleNoisePlayer(rumbleFile.loAmpCurve.noise);
		hiAmpNoise = new RumbleNoisePlayer(rumbleFile.hiAmpCurve.noise);
		loFreqNoise = new RumbleNoisePlayer(rumbleFile.loFreqCurve.noise);
		hiFreqNoise = new RumbleNoisePlayer(rumbleFile.hiFreqCurve.noise);
	}

	public bool IsCurrentSampleValid()
	{
		float duration = Duration();
		if (duration > 0f && playbackHead <= duration)
		{
			return playbackHead >= 0f;
		}
		return false;
	}

	public float Duration()
	{
		float result = 0f;
		result = rumbleFile.duration;
		return result;
	}

	public VibrationSample GetCurrentValue()
	{
		vibrationSample.left.amp = rumbleFile.ampCurve.GetValueAtTime(playbackHead);
		vibrationSample.left.loAmp = rumbleFile.loAmpCurve.GetValueAtTime(playbackHead);
		vibrationSample.left.hiAmp = rumbleFile.hiAmpCurve.GetValueAtTime(playbackHead);
		vibrationSample.left.loFreq = rumbleFile.loFreqCurve.GetValueAtTime(playbackHead);
		vibrationSample.left.hiFreq = rumbleFile.hiFreqCurve.GetValueAtTime(playbackHead);
		vibrationSample.CopyLeftToRight();
		ampNoise.CalculateNewNoise(playbackHead, vibrationSample.left.amp);
		loAmpNoise.CalculateNewNoise(playbackHead, vibrationSample.left.loAmp);
		hiAmpNoise.CalculateNewNoise(playbackHead, vibrationSample.left.hiAmp);
		loFreqNoise.CalculateNewNoise(playbackHead, vibrationSample.left.loFreq);
		hiFreqNoise.CalculateNewNoise(playbackHead, vibrationSample.left.hiFreq);
		vibrationSample.left.amp += ampNoise.left;
		vibrationSample.right.amp += ampNoise.right;
		vibrationSample.left.loAmp += loAmpNoise.left;
		vibrationSample.right.loAmp += loAmpNoise.right;
		vibrationSample.left.hiAmp += hiAmpNoise.left;
		vibrationSample.right.hiAmp += hiAmpNoise.right;
		vibrationSample.left.loFreq += loFreqNoise.left;
		vibrationSample.right.loFreq += loFreqNoise.right;
		vibrationSample.left.hiFreq += hiFreqNoise.left;
		vibrationSample.right.hiFreq += hiFreqNoise.right;
		vibrationSample.left.amp *= volume;
		vibrationSample.right.amp *= volume;
		vibrationSample.left.loAmp *= volume;
		vibrationSample.right.loAmp *= volume;
		vibrationSample.left.hiAmp *= volume;
		vibrationSample.right.hiAmp *= volume;
		return vibrationSample;
	}
}
