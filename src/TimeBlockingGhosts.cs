/*
 * Shows ghost copies of the listed characters when stage time runs into a time blocker, and fades
 * the live characters while stage time lies outside the stage limits. One list holds ghosts made
 * while the forward block ratio is positive, another those for backward blocks. Each list gets one
 * ghost per character when empty, and loses them, with an evaporation, once time returns past
 * their creation time or the block there disappears. Ghost alpha follows a curve over how far time
 * has moved beyond creation. Blocker event handlers are added in Start and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeBlockingGhosts : MonoBehaviour
{
    /// <summary>
    /// The creation time drives both the ghost's fade and its removal.
    /// </summary>
    public struct GhostData
    {
        public CharacterGhost ghost;
        public float creationTime;

        public GhostData(CharacterGhost ghost, float time)
        {
            this.ghost = ghost;
            this.creationTime = time;
        }

        public void SetAlpha(float alpha)
        {
            ghost.SetAlpha(alpha);
        }
    }
    public CharacterGhost.EvaporationData evaporation;
    public AnimationCurve ghostLifetimeAlpha = AnimationCurve.Linear(0f, 1f, 1f, 0.5f);
    public float GhostScale = 1.01f;

    public bool fadeActiveCharacters = true;

    [DisabledProperty("fadeActiveCharacters", DisabledFlags.NONE)]
    public AnimationCurve activeCharacterFade = AnimationCurve.EaseInOut(0, 1, 1, 0);

    public CharacterIdentifier[] charIDs = new CharacterIdentifier[] { CharacterIdentifier.Arina, CharacterIdentifier.Frendt };
    List<CharacterFading> characterFaders;
    private void Start()
    {
        StageTimeBlocker.StaticOnActivated += OnStageTimeBlockerStateChanged;
        StageTimeBlocker.StaticOnDeactivated += OnStageTimeBlockerStateChanged;
    }

    private void OnDestroy()
    {
        StageTimeBlocker.StaticOnActivated -= OnStageTimeBlockerStateChanged;
        StageTimeBlocker.StaticOnDeactivated -= OnStageTimeBlockerStateChanged;
    }

    /// <summary>
    /// Re-checks the matching list as soon as any blocker switches on or off, so ghosts of a
    /// removed block evaporate without waiting for Update.
    /// </summary>
    void OnStageTimeBlockerStateChanged(StageTimeBlocker blocker)
    {
        if (blocker.blockDirection == Direction.Forwards)
        {
            CheckToClearForwardsBlockers(TimeTypeUtils.GetTime(TimeType.StageTime));
        }
        else
        {
            CheckToClearBackwardsBlockers(TimeTypeUtils.GetTime(TimeType.StageTime));
        }
    }

    /// <summary>
    /// Returns how far a time lies beyond the stage limits, or zero inside them; limits 0 to 60
    /// give 3 for -3 and 2 for 62.
    /// </summary>
    float GetTimeOutsideBlock(float stageTime)
    {
        FloatRange stageLength = SingletonMonoBehaviour<StageTimeManager>.instance.GetStageTimeLimits(TimeType.StageTime);
        if (stageTime < stageLength.from)
        {
            return stageLength.from - stageTime;
        }

        if (stageTime > stageLength.to)
        {
            return stageTime - stageLength.to;
        }

        return 0;
    }

    public void Update()
    {
        if (fadeActiveCharacters)
        {
            CharacterFading.InitialiseFaders(ref characterFaders, charIDs);

            // Every fader gets the curve value at that distance; the default eases from 1 within
            // the limits to 0 one unit outside.
            float blend = activeCharacterFade.Evaluate(GetTimeOutsideBlock(TimeTypeUtils.GetTime(TimeType.StageTime)));

            foreach (var fader in characterFaders)
            {
                fader[FadeOwner.TimeBlocker] = blend;
            }
        }


        UpdateWithStageTime(TimeTypeUtils.GetTime(TimeType.StageTime));
        UpdateGhostAlpha(TimeTypeUtils.GetTime(TimeType.StageTime));
    }

    List<GhostData> forwardGhosts = new List<GhostData>();
    List<GhostData> backwardGhosts = new List<GhostData>();

    /// <summary>
    /// Clearing runs before the input check, so stale ghosts are still removed while input is
    /// blocked. New ghosts are only made into an empty list, so at most one set per direction
    /// exists at a time.
    /// </summary>
    public void UpdateWithStageTime(float stageTime)
    {
        CheckToClearForwardsBlockers(stageTime);
        CheckToClearBackwardsBlockers(stageTime);

        if (SingletonMonoBehaviour<InputManager>.instance.IsBlocked())
            return;

        if (forwardGhosts.Count == 0 && SingletonMonoBehaviour<StageTimeBlockers>.instance[TimeType.StageTime].GetForwardsBlockRatioAtTime(stageTime) > 0)
        {
            MakeGhost(forwardGhosts, stageTime);
        }

        if (backwardGhosts.Count == 0 && SingletonMonoBehaviour<StageTimeBlockers>.instance[TimeType.StageTime].GetBackwardsBlockRatioAtTime(stageTime) > 0)
        {
            MakeGhost(backwardGhosts, stageTime);
        }
    }

    /// <summary>
    /// Forward ghosts fade as time advances past their creation time, and backward ghosts as it
    /// moves earlier; movement the other way clamps the age to zero.
    /// </summary>
    void UpdateGhostAlpha(float stageTime)
    {
        foreach (GhostData blocker in forwardGhosts)
        {
            blocker.SetAlpha(ghostLifetimeAlpha.Evaluate(Mathf.Max(0f, stageTime - blocker.creationTime)));
        }
        foreach (GhostData blocker in backwardGhosts)
        {
            blocker.SetAlpha(ghostLifetimeAlpha.Evaluate(Mathf.Max(0f, blocker.creationTime - stageTime)));
        }
    }

    void MakeGhost(List<GhostData> ghosts, float stageTime)
    {
        foreach(CharacterIdentifier id in charIDs)
        {
            var ghost = CharacterGhost.CreateGhost(id);
            ghost.transform.localScale *= GhostScale;
            ghosts.Add(new GhostData(ghost, stageTime));
        }
    }

    void CheckToClearForwardsBlockers(float currentTime)
    {
        // A forward ghost goes once time is at or before its creation time, or once no forward
        // block remains at that time.
        RemoveGhosts(forwardGhosts, (float ghostTimeStamp) => { return ghostTimeStamp >= currentTime || SingletonMonoBehaviour<StageTimeBlockers>.instance[TimeType.StageTime].GetForwardsBlockRatioAtTime(ghostTimeStamp) <= 0; });
    }

    void CheckToClearBackwardsBlockers(float currentTime)
    {
        // Mirror of the forward rule: removal once time is at or after creation, or once no
        // backward block remains.
        RemoveGhosts(backwardGhosts, (float ghostTimeStamp) => { return ghostTimeStamp <= currentTime || SingletonMonoBehaviour<StageTimeBlockers>.instance[TimeType.StageTime].GetBackwardsBlockRatioAtTime(ghostTimeStamp) <= 0; });
    }

    void RemoveGhosts(List<GhostData> ghosts, System.Predicate<float> checkTimeFunc)
    {
        foreach (GhostData blocker in ListUtils.ToList(ghosts))
        {
            if (checkTimeFunc(blocker.creationTime))
            {
                blocker.ghost.Evaporate(evaporation);
                ghosts.Remove(blocker);
            }
        }
    }
}
