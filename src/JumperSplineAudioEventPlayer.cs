/*
 * Creates up to three child objects, each with an audio range player and an act enabler. They play
 * the turn, jump and land events over lists of time ranges on the jumper's stage time. When a
 * watched hold toggle changes its duration, every range shifts by the change and the players are
 * refilled. Awake builds the players before Start subscribes to the toggle and to the jumper's
 * visibility events. Unless playSoundsEvenWhenInvisible is set, visibility changes enable or
 * disable the players.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class JumperSplineAudioEventPlayer : MonoBehaviour, IEditModeBehaviour
{
    [DefaultParent] public StageTimeObjectController jumper;

    public StageTimeAudioEvent turn;
    [FormerlySerializedAs("preLaunch")]
    public StageTimeAudioEvent jump;
    [FormerlySerializedAs("postLanding")]
    public StageTimeAudioEvent land;

    public StageTimeHoldToggle watchHoldToggle;

    [ConstInEditor]
    public List<FloatRange> turnRanges = new List<FloatRange>();
    [ConstInEditor, FormerlySerializedAs("preLaunchRanges")]
    public List<FloatRange> jumpRanges = new List<FloatRange>();
    [ConstInEditor, FormerlySerializedAs("postLandingRanges")]
    public List<FloatRange> landRanges = new List<FloatRange>();

    /// <summary>
    /// This one array instance is handed to every act enabler that gets created.
    /// </summary>
    public Act[] actsEnabledIn = new Act[]
    {
        Act.LevelIntro, Act.Act1, Act.Act2, Act.Act3, Act.Act4, Act.Act5, Act.Act6, Act.LevelOuttro
    };

    /// <summary>
    /// Not serialized, so the players are rebuilt in Awake rather than saved.
    /// </summary>
    [System.NonSerialized]
    public StageTimeAudioEventRangePlayer turnRangePlayer;
    [System.NonSerialized]
    public StageTimeAudioEventRangePlayer jumpRangePlayer;
    [System.NonSerialized]
    public StageTimeAudioEventRangePlayer landRangePlayer;

    public bool playSoundsEvenWhenInvisible = false;
    [DisabledProperty("dontPlaySoundsIfInvisible")]
    public ToggleRendererVisibility jumperHiding;

    /// <summary>
    /// The hold duration already folded into the ranges; each change is measured against it.
    /// </summary>
    private float appliedDelta = 0f;

    public void Awake()
    {
        AssignRangesToPlayer(ref turnRangePlayer, turn, "Turn Range Player", turnRanges);
        AssignRangesToPlayer(ref jumpRangePlayer, jump, "Pre Launch Range Player", jumpRanges);
        AssignRangesToPlayer(ref landRangePlayer, land, "Post Landing Range Player", landRanges);
        appliedDelta = 0f;
    }

    private void Start()
    {
        if (watchHoldToggle != null)
        {
            // The current duration counts as already applied, so only later changes shift the
            // ranges. For example, a start of 2 followed by a change to 5 shifts them by 3.
            appliedDelta = watchHoldToggle.GetCurrentDuration();
            watchHoldToggle.OnModifiedStageTimeHold += WatchHoldToggle_OnModifiedStageTimeHold;
        }

        if(jumperHiding == null)
        {
            // Assumes jumper is assigned; a null jumper throws here.
            jumperHiding = jumper.GetComponentInChildren<ToggleRendererVisibility>();
        }
        if(jumperHiding != null)
        {
            jumperHiding.OnActivated += JumperHiding_OnChanged;
            jumperHiding.OnDeactivated += JumperHiding_OnChanged;

            // Applies the current visibility once so the players start in the matching state.
            JumperHiding_OnChanged();
        }
    }

    void WatchHoldToggle_OnModifiedStageTimeHold(bool infinite, float newDuration, float oldDuration)
    {
        // For example, with 2 applied and a new value of 5 the ranges move +3; a later change to 4
        // moves them −1.
        float delta = newDuration - appliedDelta;
        appliedDelta = newDuration;

        // Edits the lists in place, so the shift stays in these lists before they are copied into
        // the players.
        AddSeconds(turnRanges, delta);
        AddSeconds(jumpRanges, delta);
        AddSeconds(landRanges, delta);

        AssignRangesToPlayer(ref turnRangePlayer, turn, "Turn Range Player", turnRanges);
        AssignRangesToPlayer(ref jumpRangePlayer, jump, "Pre Launch Range Player", jumpRanges);
        AssignRangesToPlayer(ref landRangePlayer, land, "Post Landing Range Player", landRanges);
    }

    void JumperHiding_OnChanged()
    {
        if (!playSoundsEvenWhenInvisible)
        {
            // Each player's enabled flag follows jumperHiding.enabled.
            if (turnRangePlayer != null)
                turnRangePlayer.enabled = jumperHiding.enabled;
            if (jumpRangePlayer != null)
                jumpRangePlayer.enabled = jumperHiding.enabled;
            if (landRangePlayer != null)
                landRangePlayer.enabled = jumperHiding.enabled;
        }
    }

    void AddSeconds(List<FloatRange> range, float seconds)
    {
        int i = range.Count;
        while(i > 0)
        {
            i--;
            range[i] = range[i] + seconds;
        }
    }

    void AssignRangesToPlayer(ref StageTimeAudioEventRangePlayer rangePlayer, StageTimeAudioEvent audioEvent, string playerName, List<FloatRange> ranges)
    {
        // A null audio event creates no player, and the field stays null; later code checks for
        // null before use.
        if (audioEvent != null)
        {
            // The player is created on the first call only; later calls refill the same player.
            if (rangePlayer == null)
            {
                GameObject newObject = new GameObject(playerName);
                rangePlayer = newObject.AddComponent<StageTimeAudioEventRangePlayer>();
                EnableGameObjectInAct actenabler = newObject.AddComponent<EnableGameObjectInAct>();

                actenabler.actsEnabledIn = actsEnabledIn;
                actenabler.target = audioEvent;

                // Passing false keeps the new object's local transform at its defaults under this
                // object.
                newObject.transform.SetParent(transform, false);
                rangePlayer.timeType = jumper.GetTimeType();
            }

            // Copies the ranges into the player's own list instead of sharing the list.
            rangePlayer.playRanges.Clear();
            rangePlayer.playRanges.AddRange(ranges);
            rangePlayer.audioEvent = audioEvent;
        }
    }
}
