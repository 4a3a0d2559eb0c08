/*
 * Extends the garden controller with a snapshot music mode started by an outro event. The event
 * reopens audio after a fade-out, restores the music playlist to full volume, and makes music
 * selection return one fixed set.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class GardenWithSnapshotMusicAndAmbience : GardenMusicAndAmbience
{
    private bool isInSnapshot
    {
        get;
        set;
    }

    public GardenMusicSet snapshotMusic;

    public float snapshotFadeInDuration = 2f;

    public override void Awake()
    {
        base.Awake();
        OutroStartSnapshotMusic.OnStartSnapshotMusic += HandleOnStartSnapshotMusic;
    }

    public override void OnDestroy()
    {
        OutroStartSnapshotMusic.OnStartSnapshotMusic -= HandleOnStartSnapshotMusic;
        base.OnDestroy();
    }

    /// <summary>
    /// Clearing the fade latch first is what lets the selection below trigger snapshotMusic;
    /// isInSnapshot is not cleared anywhere in this class.
    /// </summary>
    private void HandleOnStartSnapshotMusic()
    {
        hasFadedOutAudio = false;
        isInSnapshot = true;
        MasterAudio.FadePlaylistToVolume(MusicPlaylistControllerName, 1f, snapshotFadeInDuration);
        FindAndPlayCorrectMusicAndAmbience();
    }

    protected override GardenMusicSet GetWantedMusicSet()
    {
        if (isInSnapshot)
        {
            return snapshotMusic;
        }
        return base.GetWantedMusicSet();
    }
}
