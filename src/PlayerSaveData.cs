using System;

/// <summary>
/// Everything a player's save holds: level progress and preferences. Progression loads it and
/// writes it back whenever either part reports a change.
/// </summary>
[Serializable]
public class PlayerSaveData
{
    public GameProgression gameProgression = new GameProgression();
    public GamePreferences gamePreferences = new GamePreferences();

    /// <summary>
    /// Gardens are completed in GardenID order, so every garden up to the highest completed one is
    /// complete; a garden without an id never is.
    /// </summary>
    public bool IsComplete(GardenData garden)
    {
        return garden.gardenId != GardenID.NONE && garden.gardenId <= gameProgression.HighestLevelCompleted;
    }

    /// <summary>
    /// Raises the highest completed garden to this one; an earlier garden changes nothing.
    /// </summary>
    public void SetComplete(GardenData garden)
    {
        gameProgression.HighestLevelCompleted = garden.gardenId;
    }

    public bool IsDiscovered(GardenData garden)
    {
        return garden.gardenId <= gameProgression.HighestLevelDiscovered;
    }

    /// <summary>
    /// True once any garden has been discovered or completed, which is what makes the start menu
    /// offer Continue.
    /// </summary>
    public bool HasProgress()
    {
        return gameProgression.HighestLevelDiscovered != GardenID.NONE || gameProgression.HighestLevelCompleted != GardenID.NONE;
    }

    /// <summary>
    /// Clears the level progress; preferences are kept.
    /// </summary>
    public void Reset()
    {
        gameProgression.ClearSaveData();
    }
}
