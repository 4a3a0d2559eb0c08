/*
 * Chooses the garden music set from three jumpers. The music follows whichever jumper is activated
 * and falls back to the static set. The base class's FindAndPlayCorrectMusicAndAmbience reruns
 * whenever any jumper activates or deactivates. Handlers are attached in Awake after the base
 * setup and removed in OnDestroy before the base teardown.
 */
using DarkTonic.MasterAudio;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class RadioGardenMusicAndAmbience : GardenMusicAndAmbience
{
    public GardenMusicSet yellowMusic;
    public LoopingRealtimeSTOC yellowJumper;

    public GardenMusicSet cyanMusic;
    public LoopingRealtimeSTOC cyanJumper;

    public GardenMusicSet magentaMusic;
    public LoopingRealtimeSTOC magentaJumper;

    public GardenMusicSet staticMusic;

    public override void Awake()
    {
        base.Awake();
        if(yellowJumper != null)
        {
            yellowJumper.OnActivated += HandleOnJumperActivated;
            yellowJumper.OnDeactivated += HandleOnJumperDeactivated;
        }

        if(cyanJumper != null)
        {
            cyanJumper.OnActivated += HandleOnJumperActivated;
            cyanJumper.OnDeactivated += HandleOnJumperDeactivated;
        }

        if(magentaJumper != null)
        {
            magentaJumper.OnActivated += HandleOnJumperActivated;
            magentaJumper.OnDeactivated += HandleOnJumperDeactivated;
        }
    }

    public override void OnDestroy()
    {
        if (yellowJumper != null)
        {
            yellowJumper.OnActivated -= HandleOnJumperActivated;
            yellowJumper.OnDeactivated -= HandleOnJumperDeactivated;
        }

        if (cyanJumper != null)
        {
            cyanJumper.OnActivated -= HandleOnJumperActivated;
            cyanJumper.OnDeactivated -= HandleOnJumperDeactivated;
        }

        if (magentaJumper != null)
        {
            magentaJumper.OnActivated -= HandleOnJumperActivated;
            magentaJumper.OnDeactivated -= HandleOnJumperDeactivated;
        }
        base.OnDestroy();
    }

    /// <summary>
    /// Both handlers only recompute the wanted set; the choice depends on the jumpers' current
    /// isActivated flags, not on which one fired.
    /// </summary>
    private void HandleOnJumperActivated()
    {
        FindAndPlayCorrectMusicAndAmbience();
    }

    private void HandleOnJumperDeactivated()
    {
        FindAndPlayCorrectMusicAndAmbience();
    }

    /// <summary>
    /// Later checks overwrite earlier ones, so magenta wins over cyan and cyan over yellow.
    /// Example: yellow and magenta both activated gives magentaMusic; none activated gives
    /// staticMusic.
    /// </summary>
    protected override GardenMusicSet GetWantedMusicSet()
    {
        GardenMusicSet wanted = staticMusic;
        if (yellowJumper.isActivated)
        {
            wanted = yellowMusic;
        }

        if (cyanJumper.isActivated)
        {
            wanted = cyanMusic;
        }

        if (magentaJumper.isActivated)
        {
            wanted = magentaMusic;
        }

        return wanted;
    }
}
