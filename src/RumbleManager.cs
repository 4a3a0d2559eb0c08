using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays rumble files on the controller. Each frame it adds up every playing one-shot and loop into
/// one VibrationSample and hands it to RewiredInput, which drives the joysticks. Playback runs on
/// unscaled time, so menus rumble while the game is paused.
/// </summary>
public class RumbleManager : SingletonMonoBehaviour<RumbleManager>
{
    [Header("Menus")]
    public RumbleFile menuSubmit;
    public RumbleFile menuCancel;
    public RumbleFile menuSliderUp;
    public RumbleFile menuSliderDown;
    public RumbleFile enableRumble;

    [Header("Garden")]
    public RumbleFile enterInteractionZone;
    public RumbleFile exitInteractionZone;
    public RumbleFile pushbackForwards;
    public RumbleFile pushbackBackwards;

    /// <summary>
    /// The player's choice; it follows the saved preference once the save is loaded. While off,
    /// nothing new starts and the controller is kept still.
    /// </summary>
    public static bool RumbleEnabled = true;

    /// <summary>
    /// True while a connected controller of the player can vibrate.
    /// </summary>
    public static bool IsRumbleSupportedOnPlatform
    {
        get { return RewiredInput.HasInstance() && RewiredInput.instance.AnyJoystickSupportsRumble(); }
    }

    readonly List<RumbleFilePlayer> oneShots = new List<RumbleFilePlayer>();
    readonly List<RumbleFilePlayer> loops = new List<RumbleFilePlayer>();
    readonly VibrationSample output = new VibrationSample();

    protected override void Awake()
    {
        base.Awake();
        Progression.AddCallbackWhenSaveDataIsReady(HandleOnSaveDataReady);
    }

    protected override void OnDestroy()
    {
        Progression.RemoveCallbackWhenSaveDataIsReady(HandleOnSaveDataReady);
        base.OnDestroy();
    }

    void HandleOnSaveDataReady(PlayerSaveData saveData)
    {
        RumbleEnabled = saveData.gamePreferences.VibrationEnabled;
    }

    /// <summary>
    /// Plays the file once from its start; null when there is no file or rumble is off.
    /// </summary>
    public RumbleFilePlayer PlayOneShot(RumbleFile rumbleFile)
    {
        return Add(oneShots, rumbleFile);
    }

    /// <summary>
    /// Plays the file over and over until StopLooping; null when there is no file or rumble is off.
    /// The caller may change the returned player's volume while it plays.
    /// </summary>
    public RumbleFilePlayer PlayLooping(RumbleFile rumbleFile)
    {
        return Add(loops, rumbleFile);
    }

    public void StopLooping(RumbleFilePlayer player)
    {
        loops.Remove(player);
    }

    RumbleFilePlayer Add(List<RumbleFilePlayer> players, RumbleFile rumbleFile)
    {
        if (rumbleFile == null || !RumbleEnabled)
        {
            return null;
        }
        RumbleFilePlayer player = new RumbleFilePlayer(rumbleFile);
        players.Add(player);
        return player;
    }

    void Update()
    {
        float deltaTime = Time.unscaledDeltaTime;
        output.left = new VibrationSample.Motor();
        output.right = new VibrationSample.Motor();

        // A one-shot is dropped once its playback head has run past the end of the file.
        for (int i = oneShots.Count - 1; i >= 0; i--)
        {
            RumbleFilePlayer player = oneShots[i];
            if (!player.IsCurrentSampleValid())
            {
                oneShots.RemoveAt(i);
                continue;
            }
            AddToOutput(player.GetCurrentValue());
            player.playbackHead += deltaTime;
        }

        // A loop wraps back to its start; one with no duration stays silent.
        foreach (RumbleFilePlayer player in loops)
        {
            if (player.IsCurrentSampleValid())
            {
                AddToOutput(player.GetCurrentValue());
                player.playbackHead = Mathf.Repeat(player.playbackHead + deltaTime, player.Duration());
            }
        }

        if (!RumbleEnabled)
        {
            output.left = new VibrationSample.Motor();
            output.right = new VibrationSample.Motor();
        }

        if (RewiredInput.HasInstance())
        {
            RewiredInput.instance.UpdateRumble(output);
        }
    }

    /// <summary>
    /// Amplitudes add up and are kept within 0..1; each frequency takes the highest one playing.
    /// </summary>
    void AddToOutput(VibrationSample sample)
    {
        output.left = Sum(output.left, sample.left);
        output.right = Sum(output.right, sample.right);
    }

    static VibrationSample.Motor Sum(VibrationSample.Motor a, VibrationSample.Motor b)
    {
        a.amp = Mathf.Clamp01(a.amp + b.amp);
        a.loAmp = Mathf.Clamp01(a.loAmp + b.loAmp);
        a.hiAmp = Mathf.Clamp01(a.hiAmp + b.hiAmp);
        a.loFreq = Mathf.Max(a.loFreq, b.loFreq);
        a.hiFreq = Mathf.Max(a.hiFreq, b.hiFreq);
        return a;
    }
}
