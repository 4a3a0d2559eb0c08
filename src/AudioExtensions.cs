using UnityEngine;
using UnityEngine.Audio;

public static class AudioExtensions
{
    /// <summary>
    /// Mixer values are kept between -80 and 20 dB. A linear value of 0 maps to -80 dB, which acts
    /// as silence.
    /// </summary>
    static readonly FloatRange clampDBs = new FloatRange(-80, 20);

    public static float GetVolume(this AudioMixerGroup group)
    {
        if (group != null)
        {
            float dBs;
            // Reads the mixer parameter named "Volume", not a group-specific name. Every group on
            // the same mixer reads and writes one shared value.
            if (group.audioMixer.GetFloat("Volume", out dBs))
            {
                Debug.LogFormat(group, "{0}.Volume = {1}", group, dBs);
                return AudioUtility.DecibelsToLinearVolume(dBs);
            }
            else
            {
                Debug.LogFormat(group, "{0} no paramater 'Volume'", group);
            }
        }
        else
        {
            Debug.LogFormat(group, "Could not find group:{0}", group);
        }

        // Returns 0 both when the group is missing and when the parameter is missing. Callers
        // cannot tell these apart from a real silent volume.
        return 0;
    }


    public static void SetVolume(this AudioMixerGroup group, float value)
    {
        if(group != null)
        {
            float dBs = AudioUtility.LinearToDecibelsVolume(value);
            group.audioMixer.SetFloat("Volume", clampDBs.ClampValue(dBs));
        }
    }

    public static float GetVolume(this AudioMixer mixer, string label)
    {
        float dBs;
        if (mixer != null && mixer.GetFloat(label, out dBs))
            return AudioUtility.DecibelsToLinearVolume(dBs);
        return 0;
    }

    public static void SetVolume(this AudioMixer mixer, string label, float value)
    {
        if (mixer != null)
        {
            float dBs = AudioUtility.LinearToDecibelsVolume(value);
            mixer.SetFloat(label, clampDBs.ClampValue(dBs));
        }
    }

    public static bool IsSet(this VolumeType volume, VolumeType mask)
    {
        // True only when every bit in the mask is set. An empty mask always matches.
        return (volume & mask) == mask;
    }

    public static VolumeType Set(this VolumeType volume, VolumeType mask)
    {
        return volume | mask;
    }

    public static VolumeType Clear(this VolumeType volume, VolumeType mask)
    {
        return volume & ~mask;
    }
}
