/*
 * Three PlayMaker actions wrap the MasterAudio library. The first switches a named playlist
 * controller to another playlist and finishes. The other two play a sound group with an optional
 * variation, volume, delay and fixed pitch. Their flag fields choose between plain playback, 3D
 * playback at a transform, 3D playback at a fixed position, and playback that follows a transform.
 * MasterAudioPlaySoundAdvanced uses the fire-and-forget calls and finishes at once.
 * MasterAudioPlaySoundWithEventAdvanced keeps the returned PlaySoundResult and polls it every
 * frame, so it can send finishedEvent when the variation stops.
 */
using System;
using DarkTonic.MasterAudio;
using HutongGames.PlayMaker;
using Object = UnityEngine.Object;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Audio)]
    public class MasterAudioPlaylistChangePlaylist : FsmStateAction
    {

        public string playlistControllerName;
        public string playlistName;

        public override void OnEnter()
        {
            // Both names must be non-empty. If either is empty, the change is not attempted.
            if (!string.IsNullOrEmpty(playlistControllerName) && !string.IsNullOrEmpty(playlistName))
            {
                DarkTonic.MasterAudio.MasterAudio.ChangePlaylistByName(playlistControllerName, playlistName, false);
            }
            else
            {
                // Only a warning is logged, and the action still finishes in the next step.
                UnityEngine.Debug.LogWarningFormat("Failed to change playlist for controller [{0}] to [{1}]",
                    playlistControllerName, playlistName);
            }

            // The action finishes in both branches and does not wait for the playlist change.
            Finish();
        }

        public override void Reset()
        {
            playlistName = string.Empty;
            playlistControllerName = string.Empty;
        }
    }
}

[ActionCategory(ActionCategory.Audio)]
[Tooltip("Play a Sound in Master Audio")]
public class MasterAudioPlaySoundAdvanced : FsmStateAction
{
    [RequiredField]
    [Tooltip("The GameObject to use for sound position.")]
    public FsmOwnerDefault gameObject;

    [RequiredField]
    [Tooltip("Name of Master Audio Sound Group")]
    public FsmString soundGroupName;
    
    [Tooltip("Name of specific variation (optional)")]
    public FsmString variationName;

    [HasFloatSlider(0, 1)]
    [RequiredField]
    public FsmFloat volume = 1f;

    [HasFloatSlider(0, 10)]
    public FsmFloat delaySound = 0f;

    /// <summary>
    /// These three flags are read together in OnEnter. attachToGameObject overrides the other two.
    /// Otherwise useThisLocation picks 3D playback, and playOnTransform picks a transform or a
    /// position.
    /// </summary>
    public FsmBool useThisLocation = true;
    public FsmBool playOnTransform = true;
    public FsmBool attachToGameObject = false;

    public FsmBool useFixedPitch = false;

    [Tooltip("Fixed Pitch will be used only if 'Use Fixed Pitch' is checked above.")]
    [HasFloatSlider(-3, 3)]
    public FsmFloat fixedPitch = 1f;

    public override void OnEnter()
    {
        var sGrp = soundGroupName.Value;
        var varName = variationName.Value;
        var attachToObj = attachToGameObject.Value;
        var useThisLoc = useThisLocation.Value;
        var useTransform = playOnTransform.Value;
        var theVolume = volume.Value;
        var delay = delaySound.Value;

        // A nullable pitch lets the library call receive null when the fixed pitch is turned off.
        float? pitch = fixedPitch.Value;
        if (!useFixedPitch.Value)
        {
            pitch = null;
        }

        // An empty variation name becomes null, so no specific variation is requested.
        if (string.IsNullOrEmpty(varName))
        {
            varName = null;
        }

        UnityEngine.Transform targetTransform;
        // When the configured GameObject value is null, the FSM owner's transform is used instead.
        if (gameObject.GameObject.Value != null)
        {
            targetTransform = gameObject.GameObject.Value.transform;
        }
        else
        {
            targetTransform = Owner.transform;
        }

        // Examples: useThisLocation false with attach false plays without any position.
        // useThisLocation false with attach true still reaches the follow branch, because attach
        // is checked on its own.
        if (!useThisLoc && !attachToObj)
        {
            MasterAudio.PlaySoundAndForget(sGrp, theVolume, pitch, delay, varName);
        }
        else if (!attachToObj)
        {
            if (useTransform)
            {
                MasterAudio.PlaySound3DAtTransformAndForget(sGrp, targetTransform, theVolume, pitch, delay, varName);
            }
            else
            {
                // The position is a Vector3 value taken at this moment, not a link to the
                // transform.
                MasterAudio.PlaySound3DAtVector3AndForget(sGrp, targetTransform.position, theVolume, pitch, delay,
                    varName);
            }
        }
        else
        {
            MasterAudio.PlaySound3DFollowTransform(sGrp, targetTransform, theVolume, pitch, delay, varName, false, false);
        }

        Finish();
    }

    /// <summary>
    /// Puts every field back to its declared default, except gameObject, which is cleared to null.
    /// </summary>
    public override void Reset()
    {
        gameObject = null;
        soundGroupName = new FsmString(string.Empty);
        variationName = new FsmString(string.Empty);
        volume = new FsmFloat(1f);
        delaySound = new FsmFloat(0f);
        useThisLocation = new FsmBool(true);
        playOnTransform = new FsmBool(true);
        attachToGameObject = new FsmBool(false);
        useFixedPitch = new FsmBool(false);
        fixedPitch = new FsmFloat(1f);
    }
}

[ActionCategory(ActionCategory.Audio)]
[Tooltip("Play a Sound in Master Audio")]
public class MasterAudioPlaySoundWithEventAdvanced : FsmStateAction
{
    [RequiredField]
    [Tooltip("The GameObject to use for sound position.")]
    public FsmOwnerDefault gameObject;

    [RequiredField]
    [Tooltip("Name of Master Audio Sound Group")]
    public FsmString soundGroupName;
    
    [Tooltip("Name of specific variation (optional)")]
    public FsmString variationName;

    [HasFloatSlider(0, 1)]
    [RequiredField]
    public FsmFloat volume = 1f;

    [HasFloatSlider(0, 10)]
    public FsmFloat delaySound = 0f;

    [Tooltip("Event to send when the AudioClip finishes playing.")]
    public FsmEvent finishedEvent;

    public FsmBool useThisLocation = true;
    public FsmBool playOnTransform = true;
    public FsmBool attachToGameObject = false;

    public FsmBool useFixedPitch = false;

    [Tooltip("Fixed Pitch will be used only if 'Use Fixed Pitch' is checked above.")]
    [HasFloatSlider(-3, 3)]
    public FsmFloat fixedPitch = 1f;

    /// <summary>
    /// This is set only in OnEnter. OnUpdate polls it to find out when playback ends.
    /// </summary>
    private PlaySoundResult sound;

    public override void OnEnter()
    {
        var sGrp = soundGroupName.Value;
        var varName = variationName.Value;
        var attachToObj = attachToGameObject.Value;
        var useThisLoc = useThisLocation.Value;
        var useTransform = playOnTransform.Value;
        var theVolume = volume.Value;
        var delay = delaySound.Value;

        float? pitch = fixedPitch.Value;
        if (!useFixedPitch.Value)
        {
            pitch = null;
        }

        if (string.IsNullOrEmpty(varName))
        {
            varName = null;
        }

        UnityEngine.Transform targetTransform;
        if (gameObject.GameObject.Value != null)
        {
            targetTransform = gameObject.GameObject.Value.transform;
        }
        else
        {
            targetTransform = Owner.transform;
        }

        if (!useThisLoc && !attachToObj)
        {
            // The non-forget calls return a PlaySoundResult, which is how the action can later see
            // whether the variation is still playing.
            sound = MasterAudio.PlaySound(sGrp, theVolume, pitch, delay, varName, false, false);
        }
        else if (!attachToObj)
        {
            sound = useTransform 
                ? MasterAudio.PlaySound3DAtTransform(sGrp, targetTransform, theVolume, pitch, delay, varName, false, false)
                : MasterAudio.PlaySound3DAtVector3(sGrp, targetTransform.position, theVolume, pitch, delay, varName);
        }
        else
        {
            sound = MasterAudio.PlaySound3DFollowTransform(sGrp, targetTransform, theVolume, pitch, delay, varName, false, false);
        }

        // When no sound result comes back, the action finishes without sending finishedEvent.
        if (sound == null)
        {
            Finish();
        }
    }

    public override void Reset()
    {
        gameObject = null;
        soundGroupName = new FsmString(string.Empty);
        variationName = new FsmString(string.Empty);
        volume = new FsmFloat(1f);
        delaySound = new FsmFloat(0f);
        useThisLocation = new FsmBool(true);
        playOnTransform = new FsmBool(true);
        attachToGameObject = new FsmBool(false);
        useFixedPitch = new FsmBool(false);
        fixedPitch = new FsmFloat(1f);
    }

    /// <summary>
    /// This is checked every frame. The frame after ActingVariation stops playing, finishedEvent is
    /// sent if it is set, and then the action finishes.
    /// </summary>
    public override void OnUpdate()
    {
        if (sound == null)
        {
            Finish();
        }
        else if (!sound.ActingVariation.IsPlaying)
        {
            if (finishedEvent != null)
            {
                Fsm.Event(finishedEvent);
            }
            Finish();
        }
    }
}
