/*
 * Drives a VHS rewind camera filter from how fast stage time runs backwards, easing toward that
 * amount and mapping it through curves onto the filter's settings.
 */
using UnityEngine;

public class VHSEffectOnRewind : MonoBehaviour {
    CameraFilterPack_TV_VHS_Rewind _rewindEffect;
    CameraFilterPack_TV_VHS_Rewind rewindEffect {
        get {
            if (_rewindEffect == null) _rewindEffect = Camera.main.gameObject.GetOrAddComponent<CameraFilterPack_TV_VHS_Rewind>();
            return _rewindEffect;
        }
    }

    [ConstInEditor]
    public float currentValue;
    public AnimationCurve blendCurve, cryptageCurve, parasiteCurve, parasite2Curve;
    public float blendSpeed = 1f;

    void Update() {
        // Stage time running backwards at half the forward input speed gives -0.5.
        float rewind = TimeTypeUtils.GetDeltaTime(TimeType.StageTime) / Time.deltaTime / GlobalGameSettings.instance.forwardInputSpeed;
        // The clamp ignores forward play, and MoveTowards limits change to blendSpeed per second.
        currentValue = Mathf.MoveTowards(currentValue, Mathf.Clamp(rewind, -1, 0), Time.deltaTime * blendSpeed);
        float blend = blendCurve.Evaluate(-currentValue);
        // The filter is switched off whenever the blend curve gives zero.
        rewindEffect.enabled = blend > 0;
        rewindEffect.Blend = blend;
        rewindEffect.Cryptage = cryptageCurve.Evaluate(-currentValue);
        rewindEffect.Parasite = parasiteCurve.Evaluate(-currentValue);
        rewindEffect.Parasite2 = parasite2Curve.Evaluate(-currentValue);
    }
}
