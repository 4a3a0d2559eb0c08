/*
 * Drives an Animator from stage time instead of its own clock. On each play-mode update it takes
 * the elapsed time since the start time, converts it to a normalised time of each layer's current
 * state, and forces every layer to that point. Initialise must run before Link and Update, since
 * both use the cached Animator.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class SimpleStageTimeAnimator : MonoBehaviour, IPlayModeBehaviour, IEditModeBehaviour, IConfigurableStartTime
{
    Animator _animator;
    public float startTime;
    public TimeType timeType;

    /// <summary>
    /// StartTime is the value other components set through IConfigurableStartTime.
    /// </summary>
    public float StartTime
    {
        get
        {
            return startTime;
        }
        set
        {
            startTime = value;
        }
    }

    public TimeType TimeScale
    {
        get
        {
            return timeType;
        }
        set
        {
            timeType = value;
        }
    }

    [Header("Editor")]
    [AnimatorLayer]
    public int editorSampleLayer;
    [AnimatorState]
    public int editorSampleState;
    [ConstInEditor]
    public float normalisedTime;


    public void PlayMode_Initialise()
    {
        _animator = GetComponent<Animator>();
    }

    public void PlayMode_Link()
    {
        _animator.updateMode = AnimatorUpdateMode.Normal;
    }

    public void PlayMode_Update()
    {
        if (isActiveAndEnabled && _animator.isActiveAndEnabled && _animator.isInitialized)
        {
            for (int i = 0; i < _animator.layerCount; ++i)
            {
                AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(i);

                // Elapsed time is clamped at zero, so before the start time each state sits at its
                // beginning.
                float currentTime = Mathf.Max(0.0f, StageTimeManager.GetTime(timeType) - startTime);
                float totalTime = stateInfo.length;

                // Example: 5 seconds elapsed on a 2-second clip gives 2.5. A looping state wraps
                // this to 0.5, and a non-looping one clamps it to 1 and holds the last frame.
                normalisedTime = currentTime / totalTime;

                if (stateInfo.loop)
                {
                    normalisedTime %= 1.0f;
                }
                else
                {
                    normalisedTime = Mathf.Clamp01(normalisedTime);
                }

                // Replaying the current state at the computed point every frame overrides the
                // animator's own advancing.
                _animator.Play(stateInfo.fullPathHash, i, normalisedTime);
            }
        }
    }
}
