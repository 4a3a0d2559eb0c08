/*
 * Serializable level progress stored as ints and exposed as GardenID values. Completed and
 * discovered only ever rise: their setters ignore equal or lower values. Setting the last level
 * played also lifts discovered to at least that level. Every real change, and ClearSaveData,
 * raises OnDataChanged.
 */
using System;
using UnityEngine;

[Serializable]
public class GameProgression
{
    [SerializeField]
    private int highestLevelCompleted;
    [SerializeField]
    private int highestLevelDiscovered;
    [SerializeField]
    private int lastLevelPlayed;

    public event Action OnDataChanged;

    /// <summary>
    /// Resets all three to 0 and raises the event even when they already were 0.
    /// </summary>
    public void ClearSaveData()
    {
        this.highestLevelCompleted = 0;
        this.highestLevelDiscovered = 0;
        this.lastLevelPlayed = 0;

        OnDataChanged.CallSafe();
    }

    public GardenID HighestLevelUnlocked
    {
        // We're performing level completion with memories now.
        get { return GardenUtils.GetNextGarden(HighestLevelCompleted); }
    }

    public GardenID HighestLevelCompleted
    {
        get
        {
            return (GardenID)this.highestLevelCompleted;
        }
        // Lower or equal values are silently ignored.
        set
        {
            if (this.highestLevelCompleted < (int)value)
            {
                this.highestLevelCompleted = (int)value;
                OnDataChanged.CallSafe();
            }
        }
    }

    public GardenID HighestLevelDiscovered
    {
        get
        {
            return (GardenID)this.highestLevelDiscovered;
        }
        set
        {
            if (this.highestLevelDiscovered < (int)value)
            {
                this.highestLevelDiscovered = (int)value;
                OnDataChanged.CallSafe();
            }
        }
    }

    public GardenID LastLevelPlayed
    {
        get
        {
            return (GardenID)this.lastLevelPlayed;
        }
        set
        {
            // E.g. with discovered at 3, playing level 5 sets discovered to 5; playing level 2
            // afterwards leaves it at 5.
            if (this.lastLevelPlayed != (int)value)
            {
                this.lastLevelPlayed = (int)value;
                this.highestLevelDiscovered = Mathf.Max(this.highestLevelDiscovered, this.lastLevelPlayed);
                OnDataChanged.CallSafe();
            }
        }
    }
}
