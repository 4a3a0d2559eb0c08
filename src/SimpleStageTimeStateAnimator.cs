using UnityEngine;

/// <summary>
/// Like SimpleStageTimeAnimator, but plays a chosen state: states[playingState] is played on the
/// base layer at the time its clock has run since StartTime, wrapped when the clip loops.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Animator))]
public class SimpleStageTimeStateAnimator : MonoBehaviour
{
    public float startTime;
    public TimeType timeType;

    [AnimatorState]
    public int[] states = new int[0];

    public int playingState;

    private Animator _animator;

    public float StartTime
    {
        get { return startTime; }
        set { startTime = value; }
    }

    /// <summary>
    /// An index outside states plays nothing.
    /// </summary>
    private void Update()
    {
        if (_animator == null)
        {
            _animator = GetComponent<Animator>();
        }
        if (playingState < 0 || playingState >= states.Length || !_animator.isActiveAndEnabled)
        {
            return;
        }
        float currentTime = Mathf.Max(0f, StageTimeManager.GetTime(timeType) - startTime);
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        float normalisedTime = 0f;
        if (stateInfo.length > 0f)
        {
            normalisedTime = currentTime / stateInfo.length;
            normalisedTime = stateInfo.loop ? normalisedTime % 1f : Mathf.Clamp01(normalisedTime);
        }
        _animator.Play(states[playingState], 0, normalisedTime);
    }
}
