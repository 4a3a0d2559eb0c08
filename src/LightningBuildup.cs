/*
 * Drives secondary lightning from the main chain's lerpValue each frame. A decoration chain eases
 * toward the main value while that value sits inside its own range. An alt chain builds up while
 * the main value stays inside rangeToBuildAltStrike, then fires a one-off strike. The strike
 * coroutine sends PlayMaker events, can shut down listed objects and components, and plays
 * strikeCurve on the alt chain. didStrike is shared by Update, StrikeRoutine and BuildLighting:
 * once set, it stops further build-up and pushes the decoration chain toward zero until
 * resetAltStrike clears it.
 */
using System.Collections;

using UnityEngine;

public class LightningBuildup : MonoBehaviour
{
    /// <summary>
    /// When set, didStrike is cleared whenever the main value is at or beyond either end of
    /// rangeToBuildAltStrike. When false, only one strike can happen in the component's lifetime.
    /// </summary>
    public bool resetAltStrike;
    public LightningChain mainLightning;

    [Header("Decoration Lightning")]
    public LightningChain decoLightning;
    public float decoLerpTime = 1;
    public float decoLerpTimeOff = 0.333f;
    [MinMaxSlider(0,1)]
    public FloatRange rangeToBuildDecoStrike = new FloatRange(0,1f);

    [Header("Alt Lightning Strike")]
    public LightningChain altLightning;
    [MinMaxSlider(0,1)]
    public FloatRange rangeToBuildAltStrike = new FloatRange(0.5f,0.8f);
    public float altBuildupDuration = 4f;
    public AnimationCurve buildUpCurve = AnimationCurve.Linear(0,0,1,1);
    float timeInHotRange = 0;
    bool didStrike = false;
    bool sentEvent = false;
    public float offLerpTime = 1f;
    public AnimationCurve strikeCurve = AnimationCurve.Linear(0,1,1,1);
    public float strikeDuration = 0.1f;
    public ActivatedGameObject onlyDoAltIfGameObjectIsActive;
    public string PlayMakerEvent = "LIGHTNING_STIKE";
    public string globalPlayMakerEvent = "LIGHTNING_EFFECT";

    [DefaultSelf]
    public PlayMakerFSM sendEventToFSM;

    [Header("Kill objects when Alt-Strike Happens")]
    public bool killLightningEffectsOnStrike;
    [DisabledProperty("killLightningEffectsOnStrike")]
    public StartObjectsFromSyncMarker killStartTimeOfConnectedObjects;
    [DisabledProperty("killLightningEffectsOnStrike")]
    public GameObject [] killGameObjects = new GameObject[0];
    [DisabledProperty("killLightningEffectsOnStrike")]
    public Behaviour [] disableComponents = new Behaviour[0];

    /// <summary>
    /// True when the gate's activated reference is null, so an unset gate allows the strike.
    /// </summary>
    bool CanDoAltStrike()
    {
        return onlyDoAltIfGameObjectIsActive.activated == null || onlyDoAltIfGameObjectIsActive.isActivated;
    }

    void Update()
    {
        // The global event is broadcast once each time the main chain reaches 1. It is re-armed
        // only after the main value falls back to rangeToBuildAltStrike.to or below.
        if (mainLightning.lerpValue >= 1 && sentEvent == false)
        {
            sentEvent = true;
            PlayMakerFSM.BroadcastEvent(globalPlayMakerEvent);
        }
        if (mainLightning.lerpValue <= rangeToBuildAltStrike.to)
        {
            sentEvent = false;
        }

        BuildLighting(decoLightning, rangeToBuildDecoStrike, mainLightning.lerpValue, decoLerpTime, decoLerpTimeOff);
        
        if ( (mainLightning.lerpValue <= rangeToBuildAltStrike.from && resetAltStrike) || (mainLightning.lerpValue >= rangeToBuildAltStrike.to && resetAltStrike))
        {
            didStrike = false;
        }
        
        if (CanDoAltStrike() && rangeToBuildAltStrike.Contains(mainLightning.lerpValue))
        {
            if (!didStrike)
            {
                // Build-up time counts only while no strike has happened. With altBuildupDuration
                // 4 and a linear curve, two seconds in range give alt and jitter lerps of 0.5.
                timeInHotRange += Time.deltaTime;
                if (timeInHotRange > altBuildupDuration)
                {
                    // StartCoroutine runs StrikeRoutine up to its first yield straight away, so
                    // didStrike is already true on the next frame and the coroutine is not started
                    // again.
                    StartCoroutine(StrikeRoutine());
                }
                else
                {
                    var lerp = buildUpCurve.Evaluate(Mathf.Clamp01(timeInHotRange/altBuildupDuration));
                    altLightning.startOffset = 0;
                    altLightning.lerpValue = lerp;
                    mainLightning.jitterLerp = lerp;
                    altLightning.jitterLerp = lerp;
                }
            }
        }
        else
        {
            // Outside the hot range, or while the gate is closed, the alt chain decays
            // exponentially toward zero and the build-up timer restarts.
            var lerp = Mathf.Lerp(altLightning.lerpValue, 0, Time.deltaTime / offLerpTime);
            altLightning.startOffset = lerp;
            altLightning.lerpValue = lerp;
            mainLightning.jitterLerp = 0;
            altLightning.jitterLerp = lerp;
            timeInHotRange = 0;
        }
    }

    IEnumerator StrikeRoutine()
    {
        didStrike = true;
        mainLightning.jitterLerp = 0;
        // The global event here is broadcast only when an FSM target is set.
        if (sendEventToFSM != null)
        {
            sendEventToFSM.SendEvent(PlayMakerEvent);
            PlayMakerFSM.BroadcastEvent(globalPlayMakerEvent);
        }
        if (killLightningEffectsOnStrike)
        {
            if (killStartTimeOfConnectedObjects != null)
            {
                killStartTimeOfConnectedObjects.DisableAndCancelStartTimes();
            }

            foreach (var go in killGameObjects)
            {
                go.SetActive(false);
            }
            foreach (var v in disableComponents)
            {
                v.enabled = false;    
            }
        }
        float timer = 0;
        // Plays strikeCurve on the alt chain over strikeDuration seconds, then zeroes it.
        while (timer < strikeDuration)
        {
            timer+= Time.deltaTime;
            var lerp = strikeCurve.Evaluate(Mathf.Clamp01(timer/strikeDuration));
            altLightning.lerpValue = lerp;
            altLightning.jitterLerp = lerp;
            yield return null;
        }
        altLightning.lerpValue = 0;
        altLightning.jitterLerp = 0;
    }

    void BuildLighting(LightningChain chain, FloatRange range, float target, float lerpTime, float lerpOff)
    {
        // The decoration chain follows the main value only inside its range and heads to zero
        // outside it. It uses lerpTime when rising and lerpOff when falling: with deltaTime 0.02
        // and lerpTime 1, a chain at 0.5 aiming for 0.8 moves to 0.506.
        target = range.Contains(target) ? target : 0;
        lerpTime = target >= chain.lerpValue ? lerpTime : lerpOff;
        var amount = Time.deltaTime / lerpTime;
        // After a strike the target becomes zero, but the speed was already chosen from the target
        // before it was zeroed.
        if (didStrike)
        {
            target = 0;
        }
        chain.lerpValue = Mathf.Lerp(chain.lerpValue, target, amount);
        chain.jitterLerp = mainLightning.jitterLerp;
    }
}
