/*
 * Blends audio mixer snapshots by weight, keeps the SFX and music groups balanced under a master
 * volume, and picks footstep and jump sound groups by surface material. TransitionToSnapshot sets
 * one snapshot to fade in and every other tracked snapshot to fade out. Each frame, Update
 * advances every SnapshotTransition and applies the ones that are not Off to mainMixer together.
 * Volume setters go through BalanceVolumes and store the value in the Progression.activePlayerData
 * preferences. Saved preferences reach the mixer through a callback registered in Awake.
 */
using DarkTonic.MasterAudio;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    /// <summary>
    /// Tracks one snapshot's fade as a four-state machine, with weight ramping linearly from 0 to 1
    /// over transitionDuration on the way in and from 1 to 0 on the way out.
    /// </summary>
    public class SnapshotTransition
    {
        public enum TransitionState
        {
            Off                 = 0,
            TransitionIn        = 1,
            On                  = 2,
            TransitionOut       = 3
        }
        public AudioMixerSnapshot       snapshot;
        public float                    transitionDuration;
        public float                    transitionTime;
        public TransitionState          currentState;
        public float                    weight;

        /// <summary>
        /// Must run once per frame to advance a fade, while Off and On only pin the weight. A
        /// duration of zero or less finishes on the first Update, because the weight jumps to its
        /// end value and the time, which is never negative, is already at least the duration.
        /// </summary>
        public void Update()
        {
            if(currentState == TransitionState.Off)
            {
                weight = 0.0f;
                return;
            }
            else if(currentState == TransitionState.On)
            {
                weight = 1.0f;
                return;
            }

            else if(currentState == TransitionState.TransitionIn)
            {
                // Add to the transition time
                transitionTime += Time.deltaTime;

                // Calculate the weight
                if(transitionDuration > 0.0f)
                {
                    // Example: with a 2 second duration, after 0.5 seconds of accumulated frame
                    // time the weight is 0.25.
                    weight = transitionTime / transitionDuration;
                }
                else
                {
                    weight = 1.0f;
                }

                // Check if the transition is done
                if(transitionTime >= transitionDuration)
                {
                    currentState = TransitionState.On;
                }
            }
            else if(currentState == TransitionState.TransitionOut)
            {

                // Add to the transition time
                transitionTime += Time.deltaTime;

                // Calculate the weight
                if(transitionDuration > 0.0f)
                {
                    weight = 1.0f - (transitionTime / transitionDuration);
                }
                else
                {
                    weight = 0.0f;
                }
                // Check if the transition is done
                if(transitionTime >= transitionDuration)
                {
                    currentState = TransitionState.Off;
                }
            }
        }


        /// <summary>
        /// Starts a fade-in only from Off or TransitionOut, so a repeat call keeps the running fade
        /// and its duration. Coming from TransitionOut, the time restarts at zero, so the weight
        /// falls to near 0 on the next Update.
        /// </summary>
        public void TransitionIn(float duration)
        {
            // Reset the snapshot
            if(currentState == TransitionState.Off || currentState == TransitionState.TransitionOut)
            {
                currentState        = TransitionState.TransitionIn;
                transitionTime      = 0.0f;
                transitionDuration  = duration;
            }
        }

        /// <summary>
        /// Starts a fade-out only from On or TransitionIn, and from a partial fade-in the weight
        /// jumps to near 1 on the next Update.
        /// </summary>
        public void TransitionOut(float duration)
        {
            // Reset the snapshot
            if(currentState == TransitionState.On || currentState == TransitionState.TransitionIn)
            {
                currentState        = TransitionState.TransitionOut;
                transitionTime      = 0.0f;
                transitionDuration  = duration;
            }
        }
    }


    public const float                          MAX_FREQUENCY                  =   22000.0f;
    public UnityEngine.Audio.AudioMixer mainMixer;

    /// <summary>
    /// Lets data serialized under the field name physicsSoundMappings load into this field.
    /// </summary>
    [FormerlySerializedAs("physicsSoundMappings")]
    public FootstepPhysicsSoundMapping[]        footstepPhysicsSoundMappings;
    public JumpPhysicsSoundMapping[]            jumpPhysicsSoundMapping;
    
    public string                               MusicVolume                     = "MusicVolume";
    public string                               SfxVolume                       = "SfxVolume";
    public string                               MasterVolume                    = "MasterVolume";

    /// <summary>
    /// Holds one entry per snapshot ever passed to TransitionToSnapshot, and entries are reused by
    /// snapshot and never removed.
    /// </summary>
    [NonSerialized]
    public  List<SnapshotTransition>            transitions     =   new List<SnapshotTransition>();
    [NonSerialized]
    private AudioMixerSnapshot[]                snapshots       =   new AudioMixerSnapshot[0];
    [NonSerialized]
    private float[]                             weights         =   new float[0];


    /// <summary>
    /// Returns the first transition in list order that is On or fading in, or null when there is
    /// none. Right after TransitionToSnapshot, only the requested snapshot is in either state.
    /// </summary>
    public AudioMixerSnapshot targetSnapshot
    {
        get 
        {
            // Iterate through the transitions
            for(int iSnapshot = 0; iSnapshot < transitions.Count; iSnapshot++)
            {
                if(    transitions[iSnapshot].currentState == SnapshotTransition.TransitionState.On 
                    || transitions[iSnapshot].currentState == SnapshotTransition.TransitionState.TransitionIn)
                {
                    return transitions[iSnapshot].snapshot;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Resets the music and SFX parameters to their initial values before any saved balance is
    /// applied, but leaves the master parameter alone.
    /// </summary>
    protected override void Awake()
    {
		base.Awake();

        mainMixer.ClearFloat(MusicVolume);
        mainMixer.ClearFloat(SfxVolume);

        Progression.AddCallbackWhenSaveDataIsReady(HandleOnSaveDataLoaded);
	}

    protected override void OnDestroy()
    {
        Progression.RemoveCallbackWhenSaveDataIsReady(HandleOnSaveDataLoaded);

        base.OnDestroy();
    }

    /// <summary>
    /// The setters rebalance the mixer and write both values back into activePlayerData. Reading
    /// sfxVolume back after setting it means a saved sound volume of approximately 0 mutes SFX, and
    /// any other value unmutes it.
    /// </summary>
    private void HandleOnSaveDataLoaded(PlayerSaveData loadedData)
    {
        // Set the values we got from the save
        sfxVolume   = loadedData.gamePreferences.SoundVolume;
        SFXMuted    = Mathf.Approximately(sfxVolume, 0.0f);
        musicVolume = loadedData.gamePreferences.MusicVolume;
    }


    /// <summary>
    /// Reads and writes MasterAudio.MixerMuted instead of a mainMixer parameter, and the value is
    /// not stored in preferences.
    /// </summary>
    public bool SFXMuted
    {
        get
        {
            return MasterAudio.MixerMuted;
        }
        set 
        {
            MasterAudio.MixerMuted = value;
        }
    }
    public float masterVolume {

        get {
                return mainMixer.GetVolume(MasterVolume);
            }
        private set {
                        mainMixer.SetVolume(MasterVolume, value);
                    }
    }

    /// <summary>
    /// Puts the louder volume on the master parameter and sets the quieter group as a fraction of
    /// it. Example: sfx 0.4 and music 0.8 set master 0.8, SFX 0.5 and music 1.0. Equal inputs,
    /// including both 0, take the last branch and need no division.
    /// </summary>
    private void BalanceVolumes(float sfx, float music)
    {
        float totalVolume = Mathf.Max(sfx, music);
        masterVolume = totalVolume;

        if(sfx > music)
        {
            mainMixer.SetVolume(SfxVolume, 1.0f);
            mainMixer.SetVolume(MusicVolume, (music / sfx));
        }
        else if(music > sfx)
        {
            mainMixer.SetVolume(SfxVolume, (sfx / music));
            mainMixer.SetVolume(MusicVolume, 1.0f);
        }
        else
        {
            mainMixer.SetVolume(SfxVolume, 1.0f);
            mainMixer.SetVolume(MusicVolume, 1.0f);
        }
    }

    /// <summary>
    /// The getter multiplies the group level by the master level, which undoes BalanceVolumes; for
    /// example, 0.5 * 0.8 gives back 0.4.
    /// </summary>
    public float sfxVolume
    {
        get {
            return mainMixer.GetVolume(SfxVolume) * masterVolume;
        }
        set {

            // Pairs the new value with the saved music preference, so activePlayerData must
            // already exist.
            BalanceVolumes(value, Progression.activePlayerData.gamePreferences.MusicVolume);

            // Save to preferences
            Progression.activePlayerData.gamePreferences.SoundVolume = value;
        }
    }


    public float musicVolume
    {
        get {
                return mainMixer.GetVolume(MusicVolume) * masterVolume;
            }
        set {
                BalanceVolumes(Progression.activePlayerData.gamePreferences.SoundVolume, value);

                // Save to preferences
                Progression.activePlayerData.gamePreferences.MusicVolume = value;
            }
    }

    /// <summary>
    /// MUSIC takes priority, and every other value, including one with no flags, returns the SFX
    /// volume.
    /// </summary>
    public float GetVolume(VolumeType volumeType)
    {
        if(volumeType.IsSet(VolumeType.MUSIC))
        {
            return musicVolume;
        }
        else
        {
            return sfxVolume;
        }
    }

    /// <summary>
    /// Each flag is checked on its own, so a value with both flags sets SFX first and then music,
    /// rebalancing twice.
    /// </summary>
    public void SetVolume(VolumeType volumeType, float value)
    {
        if(volumeType.IsSet(VolumeType.SFX))
            sfxVolume       = value;
        if(volumeType.IsSet(VolumeType.MUSIC))
            musicVolume     = value;
    }

    /// <summary>
    /// Music is always reported as unmuted, and only the SFX mute state exists.
    /// </summary>
    public bool IsMute(VolumeType volumeType)
    {
        if(volumeType.IsSet(VolumeType.MUSIC))
        {
            return false;
        }
        else
        {
            return SFXMuted;
        }
    }

    public void SetMuted(VolumeType volumeType, bool value)
    {
        if(volumeType.IsSet(VolumeType.SFX))
            SFXMuted     = value;
    }



    /// <summary>
    /// Fades the requested snapshot in and every other one out over the same duration. Requesting a
    /// snapshot that is already On or fading in leaves it as it is.
    /// </summary>
    public void TransitionToSnapshot(AudioMixerSnapshot snapshot, float duration)
    {
        SnapshotTransition newSnapshotTransition    = null;

        // Iterate through all the snapshots we have
        for(int iSnapshot = 0; iSnapshot < transitions.Count; iSnapshot++)
        {
            // Check if it is the snap shot we're going to
            if(transitions[iSnapshot].snapshot == snapshot)
            {
                newSnapshotTransition   = transitions[iSnapshot];
            }
            else
            {
                transitions[iSnapshot].TransitionOut(duration);
            }
        }

        // Create a new snapshot transition
        if(newSnapshotTransition == null)
        {
            // A new entry starts Off, the enum's zero value, so the TransitionIn call below is
            // accepted.
            newSnapshotTransition               = new SnapshotTransition();
            newSnapshotTransition.snapshot      = snapshot;

            // Add the transition to the snapshots
            transitions.Add(newSnapshotTransition);
        }

        // Make sure the snapshot transitions in using the supplied time
        newSnapshotTransition.TransitionIn(duration);
    }

    /// <summary>
    /// The first pass advances each transition and counts those not Off, and the second copies
    /// their snapshots and weights into the matching buffer slots. A fade-out that ends this frame
    /// is already left out. Example: A fading out at 0.25 and B fading in at 0.75 give [A, B] and
    /// [0.25, 0.75], which are applied with zero transition time.
    /// </summary>
    public void Update()
    {
        // Update the transition values
        int weightCount          = 0;
        for(int iSnapshot = 0; iSnapshot < transitions.Count; iSnapshot++)
        {
            // Advance the transition
            transitions[iSnapshot].Update();

            // Check if the snapshot is on or will transition
            if(transitions[iSnapshot].currentState != SnapshotTransition.TransitionState.Off)
            {
                weightCount ++;
            }
        }

        // Update the snapshot and weights arrays
        if(snapshots.Length != weightCount)
        {
            Array.Resize(ref snapshots, weightCount);
        }
        if(weights.Length != weightCount)
        {
            Array.Resize(ref weights, weightCount);
        }

        // Update the snapshot and weights
        weightCount = 0;

        // Iterate
        for(int iSnapshot = 0; iSnapshot < transitions.Count; iSnapshot++)
        {
            // Check if the snapshot is being used
            if(transitions[iSnapshot].currentState != SnapshotTransition.TransitionState.Off)
            {
                snapshots[weightCount]  = transitions[iSnapshot].snapshot;
                weights[weightCount]    = transitions[iSnapshot].weight;
                    
                weightCount++;
            }
        }

        // Finally, apply the weights
        mainMixer.TransitionToSnapshots(snapshots, weights, 0.0f);

        // Runs after the snapshot blend and reapplies the saved volumes every frame, but only once
        // save data is loaded.
        if(Progression.IsDataLoaded)
        {
            BalanceVolumes(Progression.activePlayerData.gamePreferences.SoundVolume, Progression.activePlayerData.gamePreferences.MusicVolume);
        }
    }

    /// <summary>
    /// Returns the first exact material match, otherwise the first entry with a null material,
    /// otherwise null. The jump lookup below follows the same rule.
    /// </summary>
    public FootstepPhysicsSoundMapping GetFootstepPhysicsSoundMapping(PhysicMaterial physicMaterial)
    {
        FootstepPhysicsSoundMapping defaultMapping = null;
        FootstepPhysicsSoundMapping mappingToReturn = null;

        for (int i = 0; i < footstepPhysicsSoundMappings.Length; i++)
        {
            if (defaultMapping == null && footstepPhysicsSoundMappings[i].physicMaterial == null)
            {
                defaultMapping = footstepPhysicsSoundMappings[i];
            }

            if (footstepPhysicsSoundMappings[i].physicMaterial == physicMaterial)
            {
                mappingToReturn = footstepPhysicsSoundMappings[i];
                break;
            }
        }

        if (mappingToReturn == null)
        {
            mappingToReturn = defaultMapping;
        }

        return mappingToReturn;
    }

    public JumpPhysicsSoundMapping GetJumpPhysicsSoundMapping(PhysicMaterial physicMaterial)
    {
        JumpPhysicsSoundMapping defaultMapping = null;
        JumpPhysicsSoundMapping mappingToReturn = null;

        for (int i = 0; i < jumpPhysicsSoundMapping.Length; i++)
        {
            if (defaultMapping == null && jumpPhysicsSoundMapping[i].physicMaterial == null)
            {
                defaultMapping = jumpPhysicsSoundMapping[i];
            }

            if (jumpPhysicsSoundMapping[i].physicMaterial == physicMaterial)
            {
                mappingToReturn = jumpPhysicsSoundMapping[i];
                break;
            }
        }

        if (mappingToReturn == null)
        {
            mappingToReturn = defaultMapping;
        }

        return mappingToReturn;
    }
}
