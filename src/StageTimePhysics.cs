/*
 * Poses rigidbodies from recorded transform histories, driven by a scene clock. In Playback, each
 * Update takes the time elapsed since startTime, remaps it through an optional curve, scales it by
 * speed, and sets every body's pose from the recording. In Recording, FixedUpdate feeds one
 * recorder per body until a stop condition holds, then saves the captures into
 * physicsRecordingData. StageTimePhysicsEvent turns its physicsTime into scene time through the
 * simulator and uses it to start its animator, audio and particles.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class StageTimePhysics : MonoBehaviour, IEditModeBehaviour, IConfigurableStartTime
{
    public static bool IS_RECORDING_ANY_PHYSICS = false;

    public enum State
    {
        Playback,
        Recording,
    }

    /// <summary>
    /// Added to positions only on the multi-body playback path.
    /// </summary>
    public Vector3 physicsOffset = Vector3.zero;
    public TimeType timeType;
    /// <summary>
    /// Physics time = (scene time - startTime) * speed, with the curve applied before speed. For
    /// example, speed 2 at 3 seconds past startTime reads the recording at 6 seconds.
    /// </summary>
    public float speed = 1.0f;
    public float startTime;

    /// <summary>
    /// Compared with Time.fixedTime, so it counts from the start of play, not from startTime.
    /// </summary>
    public float StopRecordingAfterTime = 5;
    /// <summary>
    /// Recording also stops when this transform, or every recorded body, falls below this y.
    /// </summary>
    public float StopRecordingBelowHeight = -5;

    public bool setStartTimeOnEnable = true;

    [ShowToggleAsButton("Reset for Recording")]
    public bool EDITOR_RESET = false;
    public State state = State.Playback;
    public MultiRecordedStageTimePhysicsData physicsRecordingData;
    [DisabledProperty("physicsRecordingData", DisabledFlags.INVERSE)]
    public RecordedStageTimePhysicsData data;
    public bool stopRecordingWhenResting = false;

    [CompactInEditor("Custom Playback", "useCustomPlaybackCurve", "playbackCurve")]
    [SerializeField]
    public bool useCustomPlaybackCurve = false;
    /// <summary>
    /// When useCustomPlaybackCurve is on, this maps elapsed scene seconds to elapsed physics
    /// seconds before speed is applied.
    /// </summary>
    [HideInInspector]
    [DisabledProperty("useCustomPlaybackCurve", DisabledFlags.NONE)]
    [SerializeField]
    private AnimationCurve playbackCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    /// <summary>
    /// Built lazily from playbackCurve by ConvertPhysicsTimeToSceneTime and then kept for later
    /// calls.
    /// </summary>
    [DisabledProperty("useCustomPlaybackCurve", DisabledFlags.NONE)]
    private AnimationCurve inversePlaybackCurve = null;

    [DefaultBestChild]
    public List<Rigidbody> bodiesToRecord;

    [DefaultBestChild]
    public Transform funCHild;

    /// <summary>
    /// Index-matched to bodiesToRecord. FixedUpdate records only while this is non-null, and clears
    /// it after saving.
    /// </summary>
    [System.NonSerialized]
    private RecordedStageTimePhysicsData.Recorder[] recordings = null;

    // IConfigurableStartTime
    public float StartTime { get { return startTime; } set { startTime = value; } }
    public TimeType TimeScale { get { return timeType; } set { timeType = value; } }

    void Start()
    {
        CheckToEnableRecordingMode();

        // With no bodies listed, this falls back to the object's own Rigidbody, if it has one, so
        // the list can still end up empty.
        if (bodiesToRecord == null || bodiesToRecord.Count == 0)
        {
            bodiesToRecord = new List<Rigidbody>();

            Rigidbody body = GetComponent<Rigidbody>();
            if (body != null)
            {
                bodiesToRecord.Add(body);
            }
        }

        // Each body loses its joints and has interpolation, continuous detection and collisions
        // turned off, so its pose is set only by playback.
        foreach (var body in bodiesToRecord)
        {
            if (body != null)
            {
                Joint[] joints = body.GetComponents<Joint>();
                foreach (var joint in joints)
                {
                    Destroy(joint);
                }

                body.interpolation = RigidbodyInterpolation.None;
                body.collisionDetectionMode = CollisionDetectionMode.Discrete;
                body.detectCollisions = false;
            }
        }

        // for backwards compatibility after adding a duration calculated value on recording data
        if (physicsRecordingData != null && physicsRecordingData.duration == 0)
        {
            physicsRecordingData.UpdateDuration();
        }
    }

    void OnEnable()
    {
        if (state == State.Playback && setStartTimeOnEnable)
            startTime = TimeTypeUtils.GetTime(this.TimeScale);
    }

    /// <summary>
    /// Inverse of ConvertSceneTimeToPhysicsTime. For example, with speed 2, startTime 10 and no
    /// curve, physicsTime 6 gives 6/2 + 10 = 13.
    /// </summary>
    public float ConvertPhysicsTimeToSceneTime(float physicsTime)
    {
        float timePassed = physicsTime / speed;
        if (useCustomPlaybackCurve)
        {
            if (inversePlaybackCurve == null)
            {
                inversePlaybackCurve = AnimationCurveUtils.GetInverseOfPositiveCurve(playbackCurve);
            }

            timePassed = inversePlaybackCurve.Evaluate(timePassed);
        }

        return startTime + timePassed;
    }

    /// <summary>
    /// With startTime 10, speed 2 and no curve, scene time 13 gives (13 - 10) * 2 = 6.
    /// </summary>
    public float ConvertSceneTimeToPhysicsTime(float sceneTime)
    {
        float timePassed = sceneTime - this.StartTime;
        if (useCustomPlaybackCurve)
        {
            timePassed = playbackCurve.Evaluate(timePassed);
        }

        return timePassed * speed;
    }

    void CheckToEnableRecordingMode()
    {
    }

    void FixedUpdate()
    {
        if (Application.isPlaying && recordings != null)
        {
            if (state == State.Recording)
            {
                bool isAtRest = true;
                bool belowHeightMinimum = true;
                // recordings[i] pairs with bodiesToRecord[i]. The rest and height flags are
                // combined with AND, so they stay true only when every body meets the test.
                for (int i = 0; i < recordings.Length; i++)
                {
                    recordings[i].Push(bodiesToRecord[i].transform, Time.fixedTime);

                    isAtRest = isAtRest && recordings[i].IsAtRest();
                    belowHeightMinimum = belowHeightMinimum && recordings[i].LastStep().pos.y < StopRecordingBelowHeight;
                }

                // Any one condition ends recording: all bodies at rest (when enabled), fixed time
                // past StopRecordingAfterTime, this transform below the height, or every body's
                // last step below it.
                if ((stopRecordingWhenResting && isAtRest == true) || Time.fixedTime > StopRecordingAfterTime || transform.position.y < StopRecordingBelowHeight || belowHeightMinimum == true)
                {
                    // Replaces all stored histories with fresh captures, one per recorder, then
                    // recomputes the duration.
                    physicsRecordingData.transformHistories = new MultiRecordedStageTimePhysicsData.QuantTxList[recordings.Length];
                    for (int i = 0; i < recordings.Length; i++)
                    {
                        physicsRecordingData.transformHistories[i] = new MultiRecordedStageTimePhysicsData.QuantTxList(recordings[i].Capture());
                    }

                    physicsRecordingData.UpdateDuration();

                    // Clearing the recorders makes later FixedUpdates skip recording, so the data
                    // is saved once.
                    recordings = null;
                    Debug.LogFormat(physicsRecordingData, "Saving {0}", this.name);
                }
            }
        }
    }

    void Update()
    {
        if (state == State.Playback)
        {
            float timePassed = TimeTypeUtils.GetTime(timeType) - this.StartTime;
            if (useCustomPlaybackCurve)
            {
                timePassed = playbackCurve.Evaluate(timePassed);
            }

            SetBodiesToTime(timePassed);
        }
    }

    void SetBodiesToTime(float secondsPassed)
    {
        // Multi-body data takes precedence: each body index that has data is posed from its own
        // history plus physicsOffset.
        if (physicsRecordingData != null && physicsRecordingData.transformHistories != null && physicsRecordingData.HasData() == true)
        {
            for (int i = 0; i < bodiesToRecord.Count; i++)
            {
                if (bodiesToRecord[i] != null && physicsRecordingData.HasData(i))
                {
                    var quantTx = physicsRecordingData.CalculateAtTime(i, secondsPassed * speed);
                    bodiesToRecord[i].transform.SetPositionAndRotation(quantTx.pos + physicsOffset, quantTx.rot);
                }
            }
        }
        else if (data != null && data.transformHistory.Length > 0)
        {
            var quantTx = data.CalculateAtTime(secondsPassed * speed);
            bodiesToRecord[0].transform.SetPositionAndRotation(quantTx.pos, quantTx.rot);
        }
    }
}

/// <summary>
/// Ties a moment of the recording to scene-time effects. physicsTime is converted to scene time
/// through physicsSim, and that time becomes the start time of the optional animator, audio player
/// and particles, which also take the simulator's timeType; the audio and particles are also moved
/// to the collision point.
/// </summary>
public class StageTimePhysicsEvent : MonoBehaviour, IEditModeBehaviour, IPlayModeBehaviour
{
    [DefaultParent(PropertyFlags.DISABLED)]
    [SerializeField]
    public StageTimePhysics physicsSim = null;
    public float physicsTime;
    public Vector3 collisionPoint;

    public SimpleStageTimeAnimator stageTimeAnimator = null;

    [SerializeField]
    [ConstInEditor]
    StageTimeAudioEventPlayer stageTimeAudioEventPlayer = null;
    [SerializeField]
    [ConstInEditor]
    StageTimeParticles stageTimeParticles = null;

    public GameObject stageTimeParticleSystemPrefab;

    public bool hasAudio;
    [DarkTonic.MasterAudio.SoundGroupAttribute]
    public string audioEventForwards;
    [DarkTonic.MasterAudio.SoundGroupAttribute]
    public string audioEventBackwards;
    public Quaternion collisionRotation = Quaternion.identity;

    const string STAGE_TIME_PHYSICS_EVENT_PARENT_NAME = "StageTimePhysicsEventParent";
    static GameObject _eventParent;

    /// <summary>
    /// Found by name, or created when absent. The cache refills after the object is destroyed,
    /// because a destroyed Unity object compares equal to null.
    /// </summary>
    static GameObject eventParent
    {
        get
        {
            if (_eventParent == null)
            {
                _eventParent = GameObject.Find(STAGE_TIME_PHYSICS_EVENT_PARENT_NAME);
                if (_eventParent == null)
                {
                    _eventParent = new GameObject(STAGE_TIME_PHYSICS_EVENT_PARENT_NAME);
                }

                _eventParent.hideFlags = HideFlags.None;
            }

            return _eventParent;
        }
    }

    public void EditMode_Initialise()
    {
    }

    public void EditMode_Link()
    {
    }

    /// <summary>
    /// Audio and particle objects are created or removed first, so UpdateEventSettings then
    /// configures whatever exists.
    /// </summary>
    public void EditMode_Update()
    {
        UpdateAudioEditTime();
        UpdateParticlesEditTime();
        UpdateEventSettings();
    }

    void UpdateEventSettings()
    {
        // physicsSim must be set; the conversion uses its startTime, speed and curve.
        float sceneTime = physicsSim.ConvertPhysicsTimeToSceneTime(physicsTime);

        if (stageTimeAnimator != null)
        {
            stageTimeAnimator.timeType = physicsSim.timeType;
            stageTimeAnimator.StartTime = sceneTime;
        }

        if (stageTimeAudioEventPlayer != null)
        {
            stageTimeAudioEventPlayer.transform.position = collisionPoint;
            stageTimeAudioEventPlayer.timeType = physicsSim.timeType;
            stageTimeAudioEventPlayer.StartTime = sceneTime;
        }

        if (stageTimeParticles != null)
        {
            stageTimeParticles.transform.position = collisionPoint;
            stageTimeParticles.transform.rotation = collisionRotation;
            stageTimeParticles.timeType = physicsSim.timeType;
            stageTimeParticles.StartTime = sceneTime;
        }

    }

    public void PlayMode_Initialise()
    {
    }

    public void PlayMode_Link()
    {
        // In play mode the settings are pushed only here, once at link time.
        UpdateEventSettings();
    }

    public void PlayMode_Update()
    {
    }

    void UpdateParticlesEditTime()
    {
        // Without a prefab, any existing particles object is destroyed; with one, the particles
        // are left as they are.
        bool containsParticlesPrefab = stageTimeParticleSystemPrefab != null;
        if (containsParticlesPrefab)
        {
        }
        else
        {
            if (stageTimeParticles != null)
            {
                DestroyImmediate(stageTimeParticles.gameObject, true);
                stageTimeParticles = null;
            }
        }
    }

    void UpdateAudioEditTime()
    {
        bool containsAudio = hasAudio;
        // When on, this reuses the existing player's event, or creates a named object holding a
        // new event and player under the shared parent, then copies in both sound groups. When
        // off, it destroys the player's object.
        if (containsAudio)
        {
            StageTimeAudioEvent audioEvent = null;
            if (stageTimeAudioEventPlayer == null)
            {
                GameObject audioGO = new GameObject(this.gameObject.name + "_PhysicsAudioEvent");
                audioEvent = audioGO.AddComponent<StageTimeAudioEvent>();
                stageTimeAudioEventPlayer = audioGO.AddComponent<StageTimeAudioEventPlayer>();
                stageTimeAudioEventPlayer.audioEvent = audioEvent;

                audioGO.transform.SetParent(eventParent.transform);
            }
            else
            {
                audioEvent = stageTimeAudioEventPlayer.audioEvent;
            }

            audioEvent.forwardsSoundGroup = audioEventForwards;
            audioEvent.backwardsSoundGroup = audioEventBackwards;
        }
        else
        {
            if (stageTimeAudioEventPlayer != null)
            {
                DestroyImmediate(stageTimeAudioEventPlayer.gameObject, true);
                stageTimeAudioEventPlayer = null;
            }
        }
    }

    void OnEnable()
    {
        // The linked audio event is enabled and disabled along with this component.
        if (stageTimeAudioEventPlayer != null && stageTimeAudioEventPlayer.audioEvent != null)
        {
            stageTimeAudioEventPlayer.audioEvent.enabled = true;
        }
    }

    void OnDisable()
    {
        if (stageTimeAudioEventPlayer != null && stageTimeAudioEventPlayer.audioEvent != null)
        {
            stageTimeAudioEventPlayer.audioEvent.enabled = false;
        }
    }
}
