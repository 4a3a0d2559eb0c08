/*
 * Holds inspector settings for spreading animation start times over prefabs laid out on a spline:
 * a base animator, a base start-time object, an offset, and a duration for use without an
 * animator.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(LayoutPrefabOnSpline))]
public class SpreadAnimationStartTimesOnSpline : MonoBehaviour, IEditModeBehaviour
{
    [DefaultSelf(PropertyFlags.DISABLED)]
    public LayoutPrefabOnSpline layout;
    public SimpleStageTimeAnimator baseAnimator;
    [DisabledProperty("baseAnimator", DisabledFlags.INVERSE)]
    public ConfigurableStartTimeGameObject baseStartTime;
    public float startTimeOffset;
    [DisabledProperty("baseAnimator", DisabledFlags.INVERSE)]
    public float nonAnimatorDuration = 1f;
}
