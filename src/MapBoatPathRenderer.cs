/*
 * Draws the visible stretch of the map boat's path and drives the boat's spline position and
 * animator each frame. Static events from GameLevelsInputController set the travelling flag and
 * the active garden, and LateUpdate reads them. LateUpdate clips the line renderer's spline range
 * around the boat and rebuilds the line gradient so the pre and post gradients meet at the boat.
 * It then picks the boat's target offset from a custom tween, a travel interpolation or the
 * garden's resting offset. previousOffset is shared between these steps: it holds the last resting
 * offset and is where both interpolations start.
 */
using UnityEngine;
using UnityEngine.Events;

[ExecuteInEditMode]
public class MapBoatPathRenderer : MonoBehaviour
{	
	/// <summary>
	/// Line whose spline range and colour gradient LateUpdate rewrites every frame.
	/// </summary>
	public LineRendererSpline pathRenderer;
    /// <summary>Display Curve for the boat Sequence</summary>
    public SplineObject boat;

    /// <summary>Animator for the boat</summary>
    public Animator boatAnimator;
    /// <summary>
    /// Animator parameter ids chosen through the attribute and passed to AnimationUtils when the
    /// flag or distance changes.
    /// </summary>
    [AnimatorParamater(AnimatorControllerParameterType.Bool)]
    public int boolIsTravelling;
    [AnimatorParamater(AnimatorControllerParameterType.Float)]
    public int floatGardenDistance;
    public SmoothSplineFollowOffset visualBoatOffset;

    /// <summary>Determines how far past the end of the path is clipped off in map</summary>
    public float maxOffset = 1;
    /// <summary>
    /// How far before the starting point's offset the visible path may begin.
    /// </summary>
    public float minOffset = 1;
    /// <summary>
    /// Caps the visible path to this many spline units on either side of the boat.
    /// </summary>
    public float maxDistance = 10f;
    public SplineObject splineStartingPoint;

    Gradient comboGradient;

    /// <summary>
    /// preGradient is squeezed onto the stretch from the path start to the boat, and postGradient
    /// onto the stretch from the boat to the path end; both start as fresh copies from the static
    /// defaults.
    /// </summary>
    [SerializeField, CompactInEditor("Gradient", "preGradient", "postGradient")]
    Gradient preGradient = DefaultPre;
    [SerializeField, HideInInspector]
    Gradient postGradient = DefaultPost;

    GardenReferenceObject activeGarden;

    /// <summary>
    /// Lower bound for the visible path: the starting point's spline offset, or 0 when none is
    /// assigned.
    /// </summary>
    public float GetMinStartingPoint()
    {
        if(splineStartingPoint != null)
            return splineStartingPoint.splineOffset;

        return 0f;
    }

    /// <summary>
    /// Each read builds a new Gradient, so instances never share keys. Alpha rises to full at 0.8
    /// and is gone by 0.9, with colour turning green at time 1, the end that meets the boat.
    /// </summary>
    public static Gradient DefaultPre 
    {
        get{
        Gradient g = new Gradient();

        g.SetKeys(
            new GradientColorKey[]{
                new GradientColorKey(Color.white, 0.0f),
                new GradientColorKey(Color.white, 0.6f),
                new GradientColorKey(Color.green, 1.0f)
            },
            new GradientAlphaKey[]{
                new GradientAlphaKey(0.0f, 0.0f),
                new GradientAlphaKey(1.0f, 0.8f),
                new GradientAlphaKey(0.0f, 0.9f),
                new GradientAlphaKey(0.0f, 1.0f)
            }
        );
        return g;
        }
    }

    /// <summary>
    /// Mirror of DefaultPre: green at time 0, where the boat is, with alpha hidden until 0.1, full
    /// at 0.2, fading to 0 at 1.
    /// </summary>
    public static Gradient DefaultPost{
        get{
            Gradient g = new Gradient();
            
            g.SetKeys(
                new GradientColorKey[]{
                    new GradientColorKey(Color.green, 0.0f),
                    new GradientColorKey(Color.white, 0.4f),
                    new GradientColorKey(Color.white, 1.0f)
                },
                new GradientAlphaKey[]{
                    new GradientAlphaKey(0.0f, 0.0f),
                    new GradientAlphaKey(0.0f, 0.1f),
                    new GradientAlphaKey(1.0f, 0.2f),
                    new GradientAlphaKey(0.0f, 1.0f)
                }
            );

            return g;
        }
    }

    void Start()
    {
        // The events are static, so these subscriptions must be removed in OnDestroy or the event
        // keeps calling a destroyed component.
        GameLevelsInputController.OnFlipToNewSequence += GameLevelsInputController_OnFlipToNewSequence;
        GameLevelsInputController.OnArrivedAtNewSequence += GameLevelsInputController_OnArrivedAtNewSequence;
        GameLevelsInputController.OnSelectedNewLevelIndex += GameLevelsInputController_OnSelectedNewLevelIndex;
    }

    private void OnDestroy() {
        GameLevelsInputController.OnFlipToNewSequence -= GameLevelsInputController_OnFlipToNewSequence;
        GameLevelsInputController.OnArrivedAtNewSequence -= GameLevelsInputController_OnArrivedAtNewSequence;
        GameLevelsInputController.OnSelectedNewLevelIndex -= GameLevelsInputController_OnSelectedNewLevelIndex;
    }

    private void GameLevelsInputController_OnSelectedNewLevelIndex(GardenReferenceObject previousGarden, GardenReferenceObject newGarden)
    {
        // On the first selection there is no previous garden, so the boat snaps to the new garden
        // rather than animating, and previousOffset is seeded for later lerps.
        if(previousGarden == null)
        {
            previousOffset = newGarden.splineOffsetForBoat;
            visualBoatOffset.SnapTo(previousOffset);
        }
        activeGarden = newGarden;
    }

    private void GameLevelsInputController_OnArrivedAtNewSequence(GardenReferenceObject garden)
    {
        AnimationUtils.SafeSetBool(boatAnimator, boolIsTravelling, false);
        travelling = false;
    }

    private void GameLevelsInputController_OnFlipToNewSequence(GardenReferenceObject garden)
    {
        AnimationUtils.SafeSetBool(boatAnimator, boolIsTravelling, true);
        travelling = true;
    }

    private bool travelling = false;

    /// <summary>
    /// Offset of the highest unlocked memory group's spline zone; the path end may pass it by at
    /// most maxOffset scaled by completion.
    /// </summary>
    private float UpperLimit()
    {
        MemoryCluster m = SingletonMonoBehaviour<GameLevelsManager>.instance.GetHighestUnlockedMemoryGroup();

        return m.splineZone.splineOffset;
    }

    /// <summary>
    /// Last resting spline offset of the boat; start point of both the tween and the travel
    /// interpolation.
    /// </summary>
    float previousOffset;

    void LateUpdate () {

        if(this.boat != null && this.pathRenderer != null){

            // Uses the follower's last actual position, so the clipped path tracks the drawn boat
            // rather than its target.
            float offset = this.visualBoatOffset.lastSplinePosition;
            float completion = 1f;
            
            GardenReferenceObject g = SingletonMonoBehaviour<GameLevelsManager>.instance.inputController.selectedGarden;

            if(g != null)
            {
                // With no selected garden completion stays 1, so the full maxOffset applies.
                completion = g.parentMemory.GetCompletionPercent(false);
            }

            // Example: starting offset 2, minOffset 1, boat at 5, maxDistance 10 gives start =
            // max(1, -5) = 1; UpperLimit 20, maxOffset 1, completion 0.5 gives end = min(20.5, 15)
            // = 15.
            float start = Mathf.Max(GetMinStartingPoint() - minOffset, offset - this.maxDistance);
            float end =  Mathf.Min(UpperLimit() + maxOffset * completion, offset + this.maxDistance);


            // Distances are multiplied by the spline's InverseLength to express the range relative
            // to the spline's length.
            this.pathRenderer.splineArea = new FloatRange( start, end) * boat.spline.InverseLength; 

            // Where the boat sits inside the visible range; becomes the seam between the pre and
            // post gradients.
            float gradientMidPoint = new FloatRange( start, end).GetParam(offset);

            Gradient gradient = this.pathRenderer.line.colorGradient;

            StitchGradients(gradient, gradientMidPoint);


            // The edited gradient is assigned back, as the line only takes a new gradient through
            // its setter.
            pathRenderer.line.colorGradient = gradient;
        }

        if(boatAnimator != null)
        {
            // Rebinds an animator that is not initialized or has no bound playables before
            // parameters are written below.
            if(!boatAnimator.isInitialized || !boatAnimator.hasBoundPlayables)
            {
                boatAnimator.Rebind();
            }
        }

        if(activeGarden != null)
        {
            float dist = SingletonMonoBehaviour<GameLevelsManager>.instance.GetClusterBoatDistance(activeGarden.parentMemory);
            // The absolute value is sent, so the animator never sees a negative distance.
            AnimationUtils.SafeSetFloat(boatAnimator, floatGardenDistance, Mathf.Abs(dist));

            // Exactly one of three cases sets the boat's target: a running custom tween,
            // travelling between sequences, or resting at the active garden.
            if(SingletonMonoBehaviour<GameLevelsManager>.instance.inputController.IsCustomTweening()){


                float shortenedCurveAmount = SingletonMonoBehaviour<GameLevelsManager>.instance.inputController.GetCustomTweenRatio();

                float targetOffset = SingletonMonoBehaviour<GameLevelsManager>.instance.inputController.GetCustomTweenTarget().splineOffsetForBoat;
                // Example: previousOffset 3, target 7, tween ratio 0.25 gives 3 + 0.25 * 4 = 4.
                float val = Mathf.Lerp(previousOffset,targetOffset, shortenedCurveAmount);

                visualBoatOffset.splineOffset = val;

            }else if(travelling){
                // Runs from the garden's offset back toward previousOffset by dist; Mathf.Lerp
                // clamps dist to 0..1, so garden 8, previous 4, dist 0.25 gives 7, and dist 1 or
                // more gives 4.
                float extraOffset = Mathf.Lerp(activeGarden.splineOffsetForBoat,previousOffset, dist);

                visualBoatOffset.splineOffset = extraOffset;
            }else{
                // At rest the offset is recorded, so the next tween or travel starts from here.
                previousOffset = activeGarden.splineOffsetForBoat;

                visualBoatOffset.splineOffset = previousOffset;
            }
        }else{
            // With no active garden the animator gets a distance of 1.
            AnimationUtils.SafeSetFloat(boatAnimator, floatGardenDistance, 1);
        }

    }


    /// <summary>
    /// Compresses preGradient's keys into 0..midPoint and postGradient's into midPoint..1, then
    /// writes them into colorGradient. Each post loop starts at index 1, dropping post's first key,
    /// which would otherwise land on midPoint beside pre's last key; the arrays are therefore one
    /// shorter than the sum. Example with midPoint 0.4: a pre alpha key at 0.8 moves to 0.32, and a
    /// post alpha key at 0.2 moves to 0.4 + 0.2 * 0.6 = 0.52.
    /// </summary>
    void StitchGradients(Gradient colorGradient, float midPoint)
    {
        GradientAlphaKey[] preAlphas = preGradient.alphaKeys;
        GradientAlphaKey[] postAlphas = postGradient.alphaKeys;

        GradientColorKey[] preColors = preGradient.colorKeys;
        GradientColorKey[] postColors = postGradient.colorKeys;

        GradientAlphaKey[] rebuiltAlphas = new GradientAlphaKey[preAlphas.Length + postAlphas.Length - 1];
        GradientColorKey[] rebuiltColors = new GradientColorKey[preColors.Length + postColors.Length - 1];

        for (int i = 0; i < preAlphas.Length; i++) 
        {
            rebuiltAlphas[i].alpha = preAlphas[i].alpha;
            rebuiltAlphas[i].time = preAlphas[i].time * midPoint;
        }

        for (int i = 1; i < postAlphas.Length; i++) 
        {
            rebuiltAlphas[preAlphas.Length - 1 + i].alpha = postAlphas[i].alpha;
            rebuiltAlphas[preAlphas.Length - 1 + i].time = midPoint + postAlphas[i].time * (1f - midPoint);
        }

        for (int i = 0; i < preColors.Length; i++) 
        {
            rebuiltColors[i].color = preColors[i].color;
            rebuiltColors[i].time = preColors[i].time * midPoint;
        }

        for (int i = 1; i < postColors.Length; i++) 
        {
            rebuiltColors[preColors.Length - 1 + i].color = postColors[i].color;
            rebuiltColors[preColors.Length - 1 + i].time = midPoint + postColors[i].time * (1f - midPoint);
        }

        colorGradient.SetKeys(rebuiltColors, rebuiltAlphas);

    }
}
