/*
 * Plays recorded cloth back as a mesh, with one recorded track per vertex. In Playback, each
 * Update measures time since StartTime, optionally reshapes it with a curve, and scales it by
 * speed. The recording asset then clamps that time. When it has changed enough, every track is
 * sampled to set vertex positions, and base normals are rotated to match. Initialise activates the
 * Cloth object only in Recording and the playback mesh only in Playback. It builds a dynamic mesh
 * from playbackMeshData.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StageTimeClothPhysics : MonoBehaviour, IEditModeBehaviour, IConfigurableStartTime
{
	public enum State
	{
		Playback,
		Recording,
	}

	public TimeType timeType;
	public float startTime;
	public bool setStartTimeOnEnable = true;
	public State state;
	public float speed = 1;
	public float StopRecordingAfterTime = 5;
	public float StopRecordingBelowHeight = -5;
	public MultiRecordedStageTimePhysicsData physicsRecordingData;
	public bool stopRecordingWhenResting;

	[DisabledProperty(nameof(useCustomPlaybackCurve), DisabledFlags.NONE)] [SerializeField]
	[HideInInspector]
	private AnimationCurve playbackCurve = AnimationCurve.Linear(0, 0, 1, 1);

	[CompactInEditor("Custom Playback", new string[] {nameof(useCustomPlaybackCurve), nameof(playbackCurve)})] [SerializeField]
	public bool useCustomPlaybackCurve;

	public SkinnedMeshRenderer meshToRecord;

	[DefaultBestChild]
	public Cloth clothToRecord;

	public MeshFilter playbackMeshFilter;

	[System.NonSerialized]
	private Mesh playbackMesh;

	[System.NonSerialized]
	private Vector3[] positions;

	[System.NonSerialized]
	private Vector3[] calculatedNormals;

	[System.NonSerialized]
	private Vector3[] baseNormals;

	[System.NonSerialized]
	private RecordedStageTimePhysicsData.Recorder[] recordings;
	public MeshData playbackMeshData;

	/// <summary>
	/// Starting at the minimum float makes the first playback Update pass the change test.
	/// </summary>
	float prevSecondsPast = float.MinValue;

	public float playbackDeltaSensitivity = 0.001f;

	public float StartTime
	{
		get => startTime;
		set => startTime = value;
	}

	public TimeType TimeScale
	{
		get => timeType;
		set => timeType = value;
	}


	void Start()
	{
		// Initialise reads state to choose which objects to activate, so state must be settled
		// first.
		CheckToEnableRecordingMode();

		Initialise();
	}

	void Initialise()
	{
		// If either reference is missing, both are taken from the first child Cloth and its
		// SkinnedMeshRenderer.
		if (clothToRecord == null || meshToRecord == null)
		{
			clothToRecord = GetComponentInChildren<Cloth>();
			meshToRecord = clothToRecord.GetComponent<SkinnedMeshRenderer>();
		}

		if (clothToRecord != null)
		{
			clothToRecord.gameObject.SetActive(state == State.Recording);
		}

		if (playbackMeshFilter != null)
		{
			playbackMeshFilter.gameObject.SetActive(state == State.Playback);
		}

		if (playbackMesh == null)
		{
			playbackMesh = new Mesh();
			// Marks the mesh as frequently updated, since playback rewrites its vertices.
			playbackMesh.MarkDynamic();

			if (playbackMeshData != null)
			{
				playbackMesh.vertices = playbackMeshData.vertices;
				playbackMesh.normals = playbackMeshData.normals;
				playbackMesh.tangents = playbackMeshData.tangents;
				playbackMesh.uv = playbackMeshData.uv;
				playbackMesh.uv2 = playbackMeshData.uv2;
				playbackMesh.uv3 = playbackMeshData.uv3;
				playbackMesh.uv4 = playbackMeshData.uv4;
				playbackMesh.colors = playbackMeshData.colors;
				playbackMesh.triangles = playbackMeshData.triangles;
			}

			// Assigns the mesh to the playback mesh filter when one is set.
			if (playbackMeshFilter != null)
			{
				playbackMeshFilter.mesh = playbackMesh;
			}
		}

		// A zero duration is treated as not computed; GetClampedTime needs it.
		if (physicsRecordingData != null && physicsRecordingData.duration == 0)
		{
			physicsRecordingData.UpdateDuration();
		}
	}

	void OnEnable()
	{
		if (state == State.Playback && setStartTimeOnEnable)
		{
			// Re-enabling in Playback restarts playback from the current time.
			startTime = TimeTypeUtils.GetTime(TimeScale);
		}
	}


	void EnableColliders(Collider c)
	{
		if (c != null && c.gameObject.activeInHierarchy == false)
		{
			// Activates the parent before the collider so the collider becomes active in the
			// hierarchy.
			c.transform.parent.gameObject.SetActive(true);
			c.gameObject.SetActive(true);
		}
	}

	void CheckToEnableRecordingMode()
	{
	}

	void Update()
	{
		if (state == State.Playback)
		{
			if (physicsRecordingData != null)
			{
				float secondsPast;
				secondsPast = TimeTypeUtils.GetTime(timeType) - StartTime;

				if (useCustomPlaybackCurve)
				{
					// The curve maps elapsed seconds to playback seconds.
					secondsPast = playbackCurve.Evaluate(secondsPast);
				}

				float clamped = physicsRecordingData.GetClampedTime(secondsPast * speed);
				// Skips all mesh work while the clamped time stays within
				// playbackDeltaSensitivity, e.g. when paused or held at the range end.
				if (MathUtils.Almost(clamped, prevSecondsPast, playbackDeltaSensitivity))
				{
					return;
				}
				prevSecondsPast = clamped;
				int frames = physicsRecordingData.transformHistories.Length;
				// frames counts tracks, i.e. vertices; the buffers and base normals are rebuilt
				// when that count changes.
				if (positions == null || positions.Length != frames)
				{
					positions = new Vector3[physicsRecordingData.transformHistories.Length];
					calculatedNormals = new Vector3[physicsRecordingData.transformHistories.Length];
					baseNormals = meshToRecord.sharedMesh.normals;
				}

				if (physicsRecordingData != null && physicsRecordingData.transformHistories != null && physicsRecordingData.HasData())
				{
					for (int i = 0; i < positions.Length; i++)
					{
						// Tracks without data keep their previous position and normal.
						if (physicsRecordingData.HasData(i))
						{
							var tx = physicsRecordingData.CalculateAtTime(i, clamped);
							positions[i] = tx.pos;
							// The rest normal is rotated by the recorded vertex rotation.
							calculatedNormals[i] = tx.rot * baseNormals[i];
						}
					}
				}

				// The mesh is updated only when its vertex count equals the track count.
				if (playbackMeshFilter != null && playbackMesh.vertexCount == frames)
				{
					playbackMesh.vertices = positions;
					playbackMesh.normals = calculatedNormals;
					playbackMesh.RecalculateBounds();
				}
			}
		}
	}
}
