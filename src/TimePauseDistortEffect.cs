/*
 * Drives a private copy of a distortion material by blending preset TimeDistortData values by how
 * fast stage time runs, how strongly it is blocked, the game pause menu and interaction zones.
 * Awake clones offData's material, hands the copy to a PostProcessingEffect on the target camera
 * and subscribes to static glitch-time, pause and interaction events, which OnDestroy
 * unsubscribes. Each Update eases four weights toward targets read from game state and those
 * events, then UpdateMaterialBlend combines the presets into the material's colour and accumulated
 * time.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class TimePauseDistortEffect : MonoBehaviour
{
	[Serializable]
	public struct TimeDistortData
	{
		public Material material;

		[FormerlySerializedAs("fogColour")]
		public Color colour;

		public float timeFlow;

		/// <summary>
		/// Overwrites the properties of the given material with a blend of A's and B's materials,
		/// and returns its colour and time flow interpolated by the same ratio.
		/// </summary>
		public static TimeDistortData Lerp(Material material, TimeDistortData A, TimeDistortData B, float ratio)
		{
			material.Lerp(A.material, B.material, ratio);
			TimeDistortData result = default(TimeDistortData);
			result.material = material;
			result.timeFlow = Mathf.Lerp(A.timeFlow, B.timeFlow, ratio);
			result.colour = Color.Lerp(A.colour, B.colour, ratio);
			return result;
		}
	}

	private PostProcessingEffect _postEffect;

	private Material shaderMat;

	public GameObject targetCam;

	public float interactionFadeDuration = 0.5f;

	public float gamePauseMenuTime = 0.25f;

	[Header("Material Settings")]
	[CompactStruct(100f, LabelTypes.AmbiguousOnly)]
	public TimeDistortData offData;

	[CompactStruct(100f, LabelTypes.AmbiguousOnly)]
	public TimeDistortData pauseData;

	[CompactStruct(100f, LabelTypes.AmbiguousOnly)]
	public TimeDistortData timeForwards;

	[CompactStruct(100f, LabelTypes.AmbiguousOnly)]
	public TimeDistortData timeBackwards;

	[CompactStruct(100f, LabelTypes.AmbiguousOnly)]
	public TimeDistortData blockedForwards;

	[CompactStruct(100f, LabelTypes.AmbiguousOnly)]
	public TimeDistortData blockedBackwards;

	public float interactionPower;

	public Color InteractionAddColour;

	[Header("Game Pause")]
	[CompactStruct(100f, LabelTypes.AmbiguousOnly)]
	public TimeDistortData pauseMenu;

	public Gradient gamePauseMenuFogColourOn;

	public Gradient gamePauseMenuFogColourOff;

	[Range(0f, 1f)]
	public float effectStrength;

	[CompactInEditor("Time Speed Blending", new string[] { "timeSpeed", "timeBlendingCurve" })]
	public AnimationCurve timeBlendingCurve;

	[Range(-1f, 1f)]
	[SerializeField]
	[HideInInspector]
	public float timeSpeed;

	[CompactInEditor("Block Time Blending", new string[] { "blockPower", "blockBlendingCurve" })]
	public AnimationCurve blockBlendingCurve;

	[Range(-1f, 1f)]
	[SerializeField]
	[HideInInspector]
	public float blockPower;

	public ApplyCameraDeltaSettings interactionCameraDelta;

	[Header("SPEEDRUN Material Settings")]
	[CompactStruct(100f, LabelTypes.AmbiguousOnly)]
	public TimeDistortData speedPauseData;

	[CompactStruct(100f, LabelTypes.AmbiguousOnly)]
	public TimeDistortData speedTimeForwards;

	[CompactStruct(100f, LabelTypes.AmbiguousOnly)]
	public TimeDistortData speedTimeBackwards;

	private TimeType stageTimeType;

	private float shaderTime;

	private float pauseMenuTimer;

	private float interactiveTargetValue;

	private float _lerpOnOffDuration;

	private bool isPaused = true;

	[Header("Animation Controls")]
	public float lerpOnOffDuration = 0.5f;

	public float lerpTimeDuration = 0.5f;

	public float lerpBlockingDuration = 0.5f;

	public float speedRunLerpDuration = 0.2f;

	[Range(0f, 1f)]
	public float pauseAmountEep;

	private void Awake()
	{
		if (targetCam == null)
		{
			targetCam = Camera.main.gameObject;
		}
		effectStrength = 0f;
		blockPower = 0f;
		timeSpeed = 0f;
		isPaused = false;
		pauseMenuTimer = 0f;
		shaderMat = UnityEngine.Object.Instantiate(offData.material);
		_postEffect = GameObjectUtils.GetOrAddComponent<PostProcessingEffect>(targetCam);
		_postEffect.effectOn = true;
		_postEffect.shaderMat = shaderMat;
		stageTimeType = TimeType.StageTime;
		AltTimeManager.OnEnabledGlitchTime += AltTimeManager_OnEnabledGlitchTime;
		AltTimeManager.OnDisabledGlitchTime += AltTimeManager_OnDisabledGlitchTime;
		PauseMenu.OnGamePaused += PauseMenu_OnGamePaused;
		PauseMenu.OnGameUnpaused += PauseMenu_OnGameUnpaused;
		InteractionZoneBase.OnBecomeInteractive += InteractionZone_OnBecomeInteractive;
		InteractionZoneBase.OnEndedInteractive += InteractionZone_OnEndedInteractive;
	}

	private void OnDestroy()
	{
		AltTimeManager.OnEnabledGlitchTime -= AltTimeManager_OnEnabledGlitchTime;
		AltTimeManager.OnDisabledGlitchTime -= AltTimeManager_OnDisabledGlitchTime;
		PauseMenu.OnGamePaused -= PauseMenu_OnGamePaused;
		PauseMenu.OnGameUnpaused -= PauseMenu_OnGameUnpaused;
		InteractionZoneBase.OnBecomeInteractive -= InteractionZone_OnBecomeInteractive;
		InteractionZoneBase.OnEndedInteractive -= InteractionZone_OnEndedInteractive;
	}

	/// <summary>
	/// Weight runs from -1 to 1, and the curve is evaluated at that signed weight. A positive
	/// weight blends toward A and any other weight blends toward B. For example, a weight of -0.5
	/// with a curve value of 0.3 moves 30% of the way to B. If the curve gives zero or less,
	/// baseData is returned untouched.
	/// </summary>
	private TimeDistortData TripleBlend(TimeDistortData baseData, float weight, AnimationCurve curve, TimeDistortData A, TimeDistortData B)
	{
		float amount = curve.Evaluate(weight);
		if (amount > 0f)
		{
			TimeDistortData target = ((!(weight > 0f)) ? B : A);
			return TimeDistortData.Lerp(shaderMat, baseData, target, amount);
		}
		return baseData;
	}

	private void UpdateMaterialBlend()
	{
		TimeDistortData blended = offData;
		TimeDistortData pausedData = pauseData;
		TimeDistortData forwardsData = timeForwards;
		TimeDistortData backwardsData = timeBackwards;
		_lerpOnOffDuration = lerpOnOffDuration;
		// Above 1, the speedrun presets and the shorter on/off duration replace the normal pause,
		// forwards and backwards presets.
		if (InputManager.EditorHackTimeSpeed > 1f)
		{
			pausedData = speedPauseData;
			forwardsData = speedTimeForwards;
			backwardsData = speedTimeBackwards;
			_lerpOnOffDuration = speedRunLerpDuration;
		}
		if (effectStrength > 0f)
		{
			// Time speed picks the forwards or backwards preset over the paused one, then block
			// power layers the blocked presets on top of that. The result is scaled in by
			// effectStrength.
			TimeDistortData timeData = TripleBlend(pausedData, timeSpeed, timeBlendingCurve, forwardsData, backwardsData);
			timeData = TripleBlend(timeData, blockPower, blockBlendingCurve, blockedForwards, blockedBackwards);
			blended = TimeDistortData.Lerp(shaderMat, blended, timeData, effectStrength);
		}
		if (isPaused || pauseMenuTimer > 0f)
		{
			Gradient fogGradient;
			float pauseAmount;
			if (isPaused)
			{
				pauseMenuTimer += Time.deltaTime;
				fogGradient = gamePauseMenuFogColourOn;
				// The timer counts up from 0 on pause and down from gamePauseMenuTime on unpause,
				// so the amount moves between 0 and 1. With a time of 0.25, 0.1 s after pausing
				// the amount is 0.4.
				pauseAmount = Mathf.Clamp01(pauseMenuTimer / gamePauseMenuTime);
			}
			else
			{
				pauseMenuTimer -= Time.deltaTime;
				fogGradient = gamePauseMenuFogColourOff;
				pauseAmount = Mathf.Clamp01(pauseMenuTimer / gamePauseMenuTime);
			}
			pauseAmountEep = pauseAmount;
			if (pauseAmount > 0f)
			{
				// Sets a copy of the pause-menu colour each frame; when fading out the
				// gradient is read reversed so both gradients run from their start.
				TimeDistortData menuData = pauseMenu;
				menuData.colour = fogGradient.Evaluate((!isPaused) ? (1f - pauseAmount) : pauseAmount);
				blended = TimeDistortData.Lerp(shaderMat, blended, menuData, pauseAmount);
			}
		}
		// Shader time is integrated rather than set, so a negative timeFlow runs the shader's
		// animation backwards.
		shaderTime += blended.timeFlow * Time.deltaTime;
		shaderMat.SetColor("_DepthColor", blended.colour + InteractionAddColour * interactionPower);
		shaderMat.SetFloat("_ShaderTime", shaderTime);
		if (interactionCameraDelta != null)
		{
			interactionCameraDelta.weight = interactionPower;
		}
	}

	/// <summary>
	/// The effect is off in snapshots, the constellation state, with no act manager, in the level
	/// intro, or in the level outro.
	/// </summary>
	private float GetTargetStrength()
	{
		if (GameStateManager.IsInSnapshot() || GameStateManager.state == GameStateManager.State.Constellation)
		{
			return 0f;
		}
		if (SingletonMonoBehaviour<ActManager>.instance == null || SingletonMonoBehaviour<ActManager>.instance.currentAct == Act.LevelIntro || SingletonMonoBehaviour<ActManager>.instance.currentAct == Act.LevelOuttro)
		{
			return 0f;
		}
		return 1f;
	}

	private float GetLerpRatio(float lerpDuration, float dt)
	{
		// The ratio is frame time over duration, for example 0.016 / 0.5 = 0.032 per frame.
		// Durations of 0.001 or less snap straight to the target.
		if (lerpDuration > 0.001f)
		{
			return dt / lerpDuration;
		}
		return 1f;
	}

	private float Lerp(float from, float to, float duration)
	{
		float t = GetLerpRatio(duration, Time.deltaTime);
		return Mathf.Lerp(from, to, t);
	}

	private void Update()
	{
		// _lerpOnOffDuration is chosen inside UpdateMaterialBlend, so this call uses the value set
		// by the previous frame.
		effectStrength = Lerp(effectStrength, GetTargetStrength(), _lerpOnOffDuration);
		timeSpeed = Lerp(timeSpeed, GetTimeSpeed(), lerpTimeDuration);
		blockPower = Lerp(blockPower, GetBlockPower(), lerpBlockingDuration);
		interactionPower = Lerp(interactionPower, interactiveTargetValue, interactionFadeDuration);
		// The post effect is switched off once the strength has almost faded, instead of waiting
		// for it to reach exactly zero.
		_postEffect.effectOn = effectStrength > 0.0001f;
		UpdateMaterialBlend();
	}

	private void PauseMenu_OnGamePaused()
	{
		pauseMenuTimer = 0f;
		isPaused = true;
	}

	private void PauseMenu_OnGameUnpaused()
	{
		// Starting the timer at full makes the unpause fade run from an amount of 1 down to 0.
		pauseMenuTimer = gamePauseMenuTime;
		isPaused = false;
	}

	private float GetTimeSpeed()
	{
		// Compares stage time's step with the step it would take at full input speed. With a speed
		// of 1, a frame of 0.02 s and a multiplier of 1, a stage step of 0.01 gives 0.5. Forward
		// results are clamped to 0..1 and backward results to -1..0.
		float deltaTime = StageTimeManager.GetDeltaTime(stageTimeType);
		float speedMultiplier = 1f;
		if (GardenInputManager.instance != null)
		{
			speedMultiplier = GardenInputManager.instance.GetActiveSpeedMultiplier();
		}
		if (deltaTime > 0f)
		{
			float fullSpeedDelta = SingletonScriptableObject<GlobalGameSettings>.instance.forwardInputSpeed * Time.deltaTime * speedMultiplier;
			return Mathf.Clamp01(deltaTime / fullSpeedDelta);
		}
		if (deltaTime < 0f)
		{
			float fullSpeedDelta = SingletonScriptableObject<GlobalGameSettings>.instance.backInputSpeed * Time.deltaTime * speedMultiplier;
			return Mathf.Clamp(deltaTime / fullSpeedDelta, -1f, 0f);
		}
		return 0f;
	}

	private float GetBlockPower()
	{
		float blockRatio = 0f;
		if (SingletonMonoBehaviour<StageTimeBlockers>.instance != null)
		{
			// A forwards block gives a positive power. A backwards block is read only when there
			// is no forwards block, and it is negated. Without a StageTimeBlockers instance the
			// power is 0.
			blockRatio = SingletonMonoBehaviour<StageTimeBlockers>.instance.GetForwardsBlockRatio(stageTimeType, TimeTypeUtils.GetTime(stageTimeType));
			if (blockRatio == 0f)
			{
				blockRatio = 0f - SingletonMonoBehaviour<StageTimeBlockers>.instance.GetBackwardsBlockRatio(stageTimeType, TimeTypeUtils.GetTime(stageTimeType));
			}
		}
		return blockRatio;
	}

	private void AltTimeManager_OnEnabledGlitchTime()
	{
		// The glitch events switch the time type that both GetTimeSpeed and GetBlockPower read.
		stageTimeType = TimeType.AltTime_Glitch;
	}

	private void AltTimeManager_OnDisabledGlitchTime(float glitchTime, ref float newTime)
	{
		stageTimeType = TimeType.StageTime;
	}

	private void InteractionZone_OnBecomeInteractive(InteractionZoneBase zone, StageTimeObjectController controller)
	{
		// Only the target changes here; Update eases interactionPower toward it over
		// interactionFadeDuration.
		interactiveTargetValue = 1f;
	}

	private void InteractionZone_OnEndedInteractive(InteractionZoneBase zone, StageTimeObjectController controller)
	{
		interactiveTargetValue = 0f;
	}
}
