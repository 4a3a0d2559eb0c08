/*
 * Runs the constellation sequence that moves play from one garden scene to the next, and
 * broadcasts each stage through static events. TriggerConstellationSequence starts the transition;
 * in demo builds it can instead leave for another scene. AllowUnloadLevel starts a coroutine that
 * unloads the current garden and loads the next one additively. The new scene is held back until
 * allowActivation is set, which happens through AllowLoadNextLevel, for example from
 * FinishedConstellationAnimation. A press-and-hold button resolves snapshot gardens, and act
 * changes decide when this object is active.
 */
using System;
using System.Collections;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(GardenConstellationPositionManager))]
public class GardenConstellation : SingletonMonoBehaviour<GardenConstellation>
{
	/// <summary>
	/// Direct is reported when a garden is already loaded at Start; InSequence is reported after
	/// the coroutine loads the next garden.
	/// </summary>
	public enum LoadState
	{
		Direct,
		InSequence
	}

	private enum State
	{
		NONE,
		UnloadingOldLevel,
		Loading
	}

	[DefaultSelfAttribute(PropertyFlags.DISABLED)]
	public Animator animator;

	[AnimatorParamaterAttribute(AnimatorControllerParameterType.Int, "Level")]
	public int intConstellationLevel;

	[AnimatorParamaterAttribute(AnimatorControllerParameterType.Int, "LevelsRemaining")]
	public int intRemainingLevels = Animator.StringToHash("LevelsRemaining");

	[AnimatorParamaterAttribute(AnimatorControllerParameterType.Trigger, "fromMap")]
	public int triggerFromMap;

	[AnimatorParamaterAttribute(AnimatorControllerParameterType.Trigger, "beginGardenTransition")]
	public int beginGardenTransition;

	[DefaultSelfAttribute(PropertyFlags.NONE)]
	public PressAndHoldButton resolveConstellationButton;

	public string UnloadPreviousLevelEvent = "UnloadPreviousLevel";

	public GardenStarClusterGroup starClusterController;

	public Animator snapshotAnimator;

	public string explodeTrigger = "Explode";

	public string fromMapTrigger = "FromMap";

	/// <summary>
	/// While this is set, AllowUnloadLevel will not start a second unload; the coroutine clears it
	/// when it finishes.
	/// </summary>
	private Coroutine levelLoadingRoutine;

	private State currentState;

	private bool allowActivation;

	/// <summary>
	/// Set by AllowUnloadLevel. FinishedConstellationAnimation reads it to pick the snapshot
	/// branch.
	/// </summary>
	private GardenData loadingNextGarden;

	public static event Action<GardenData> OnBeganConstellationTransition;

	public static event Action OnSnapshotFadeIn;

	public static event Action OnSnapshotResolve;

	public static event Action<float> OnSnapshotResolutionChanged;

	public static event Action<GardenData, LoadState> OnLoadedNewGarden;

	private int GetConstellationLevel()
	{
		MemorySequenceData loadedMemory = SceneLoaderManager.GetLoadedMemory();
		GardenData loadedGarden = SceneLoaderManager.GetLoadedGarden();
		return loadedMemory.GetGardenNumber(loadedGarden);
	}

	private void SetConstellationLevel(int level, int remainingInSequence)
	{
		AnimationUtils.SafeSetInteger(animator, intConstellationLevel, level);
		AnimationUtils.SafeSetInteger(animator, intRemainingLevels, remainingInSequence);
	}

	private void Start()
	{
		if (resolveConstellationButton == null)
		{
			resolveConstellationButton = GetComponent<PressAndHoldButton>();
		}
		MemorySequenceData loadedMemory = SceneLoaderManager.GetLoadedMemory();
		if (resolveConstellationButton != null)
		{
			resolveConstellationButton.disableInteractionWhenInputManagerBlocked = true;
			resolveConstellationButton.onComplete.AddListener(HandleOnButtonHoldComplete);
			resolveConstellationButton.onHeldDown.AddListener(HandleOnButtonHeldDown);
		}
		ActManager.OnActChanged += ActManager_OnActChanged;
		GardenData gardenData = SceneLoaderManager.GetLoadedGarden();
		if (gardenData == null)
		{
			gardenData = GameLoadingScreen.lastGardenRequested;
		}
		// If no garden is loaded, the last requested garden is used instead. The events and
		// animator setup happen only in play mode.
		if (gardenData != null && Application.isPlaying)
		{
			GardenConstellation.OnLoadedNewGarden.CallSafe(gardenData, LoadState.Direct);
			SetConstellationLevel(gardenData.GetGardenIndexForAnim(), gardenData.CountRemainingLevelsInSequence());
			if (gardenData.IsSnapshot())
			{
				AnimationUtils.SafeSetTrigger(animator, triggerFromMap);
				snapshotAnimator.SetTrigger(fromMapTrigger);
			}
		}
	}

	private void OnEnable()
	{
		GardenData gardenData = SceneLoaderManager.GetLoadedGarden();
		if (gardenData != null)
		{
			SetConstellationLevel(gardenData.GetGardenIndexForAnim(), gardenData.CountRemainingLevelsInSequence());
			if (starClusterController != null)
			{
				starClusterController.InitialiseConstellationStates(gardenData.GetGardenIndex());
				starClusterController.gameObject.SetActive(value: true);
			}
		}
	}

	private void OnDisable()
	{
		GardenData gardenData = SceneLoaderManager.GetLoadedGarden();
		if (gardenData != null)
		{
			SetConstellationLevel(gardenData.GetGardenIndexForAnim(), gardenData.CountRemainingLevelsInSequence());
		}
	}

	protected override void OnDestroy()
	{
		// The act event is static, so this object is unsubscribed here; otherwise a destroyed
		// instance would still be called.
		ActManager.OnActChanged -= ActManager_OnActChanged;
		if (resolveConstellationButton != null)
		{
			resolveConstellationButton.onComplete.RemoveListener(HandleOnButtonHoldComplete);
			resolveConstellationButton.onHeldDown.RemoveListener(HandleOnButtonHeldDown);
		}
		base.OnDestroy();
	}

	private void HandleOnButtonHoldComplete(PressAndHoldButton button, float holdDuration)
	{
		GardenConstellation.OnSnapshotResolve.CallSafe();
	}

	private void HandleOnButtonHeldDown(PressAndHoldButton button, float holdDuration)
	{
		// Turns the held time into a fraction of the button's hold duration; for example, 0.75 s
		// of 1.5 s gives 0.5. If the duration is 0 or less, the raw seconds are passed on.
		float progress = holdDuration;
		if (button.holdDuration > 0f)
		{
			progress /= button.holdDuration;
		}
		GardenConstellation.OnSnapshotResolutionChanged.CallSafe(progress);
	}

	private bool IsInSnapshot()
	{
		GardenData loadedGarden = SceneLoaderManager.GetLoadedGarden();
		return loadedGarden != null && loadedGarden.IsSnapshot();
	}

	private void ActManager_OnActChanged(Act act)
	{
		// The object is active only during the level intro or outro, or in a snapshot garden. The
		// button can be pressed only in a snapshot garden. Reactivating the object runs OnEnable,
		// which resets the star cluster.
		bool active = act == Act.LevelIntro || act == Act.LevelOuttro || IsInSnapshot();
		base.gameObject.SetActive(active);
		bool interactable = IsInSnapshot();
		if (resolveConstellationButton != null)
		{
			resolveConstellationButton.interactable = interactable;
		}
	}

	public void TriggerConstellationSequence()
	{
		// This is reset so a later load waits for the next AllowLoadNextLevel call.
		allowActivation = false;
		Debug.LogFormat(this, "TriggerConstellationSequence({0})", base.name);
		GardenData loadedGarden = SceneLoaderManager.GetLoadedGarden();
		// In a demo build, the last garden goes to the thank-you scene or the start scene, and the
		// final gardens go to the start scene. A next snapshot garden in the same memory sets the
		// level to the garden count with none remaining, then continues into the normal
		// transition. Any other next garden fades to black and loads it after the delay the fade
		// returns.
		if (DemoBuildData.IsDemoBuild)
		{
			if (DemoBuildData.instance.lastGarden == loadedGarden)
			{
				if (DemoBuildData.instance.doThankyouAfterLastGarden)
				{
					GameLoadingScreen.LoadIntoSceneViaWhite(DemoBuildData.instance.thankyouScene);
				}
				else
				{
					GameLoadingScreen.LoadStartScene();
				}
				return;
			}
			if (DemoBuildData.instance.finalGardens.Contains(loadedGarden))
			{
				GameLoadingScreen.LoadStartScene();
				return;
			}
			GardenData nextGarden = DemoBuildData.instance.GetNextGarden(loadedGarden);
			if (nextGarden.IsSnapshot() && nextGarden.memory == loadedGarden.memory)
			{
				SetConstellationLevel(loadedGarden.memory.GetGardenCount(), 0);
				starClusterController.HackStatesForDemo(loadedGarden.GetGardenIndex());
			}
			else
			{
				float delay = SingletonMonoBehaviour<LetterboxHelper>.instance.DoDemoFadeToBlack();
				this.DoAfterDelay(delay, delegate
				{
					GameLoadingScreen.DemoLoadGarden(nextGarden);
				});
				return;
			}
		}
		if (starClusterController != null)
		{
			starClusterController.TriggerMemoryObject(loadedGarden.GetGardenIndex());
			starClusterController.SetCameraFocused(focused: true);
		}
		AnimationUtils.SafeSetTrigger(animator, beginGardenTransition);
		LevelSequenceList.instance.MarkCurrentSceneFinished();
		GardenConstellation.OnBeganConstellationTransition.CallSafe(loadedGarden);
	}

	public void FinishedConstellationAnimation(GardenStarOrbitingPair orbitingStar)
	{
		Debug.LogFormat(orbitingStar, "FinishedConstellationAnimation({0})", orbitingStar.name);
		// When the next garden is a snapshot, the cluster collapses and the snapshot explodes, and
		// activation is still not allowed. The pending load then waits until AllowLoadNextLevel is
		// called.
		if (loadingNextGarden != null && loadingNextGarden.IsSnapshot())
		{
			starClusterController.Collapse();
			SnapshotExplode();
			SetConstellationLevel(loadingNextGarden.GetGardenIndexForAnim(), loadingNextGarden.CountRemainingLevelsInSequence());
		}
		else
		{
			AllowLoadNextLevel();
			starClusterController.SetCameraFocused(focused: false);
		}
	}

	public void AllowUnloadLevel()
	{
		if (levelLoadingRoutine == null)
		{
			GardenData loadedGarden = SceneLoaderManager.GetLoadedGarden();
			MemorySequenceData loadedMemory = SceneLoaderManager.GetLoadedMemory();
			loadingNextGarden = ((!DemoBuildData.IsDemoBuild) ? loadedMemory.GetNextGarden(loadedGarden) : DemoBuildData.instance.GetNextGarden(loadedGarden));
			levelLoadingRoutine = StartCoroutine(RunUnloadingCoroutine(loadedGarden, loadingNextGarden));
		}
	}

	public void AllowLoadNextLevel()
	{
		allowActivation = true;
	}

	public void SnapshotExplode()
	{
		snapshotAnimator.SetTrigger(explodeTrigger);
	}

	private IEnumerator RunUnloadingCoroutine(GardenData oldGarden, GardenData nextGarden)
	{
		SceneLightingSettings prevSettings = null;
		// Lighting settings are captured before the old scene goes, and applied again once it has
		// unloaded.
		if (SingletonMonoBehaviour<SceneLightingController>.HasInstance())
		{
			prevSettings = SingletonMonoBehaviour<SceneLightingController>.instance.settings;
		}
		// Makes this object's scene the active one, so the active scene stays loaded while the old
		// garden unloads.
		SceneManager.SetActiveScene(base.gameObject.scene);
		// Asset bundle unloads are blocked for the whole swap and allowed again at the end.
		AssetBundleManager.m_AllowBundleUnloads = false;
		currentState = State.UnloadingOldLevel;
		AsyncOperation unloadingOp = SceneManager.UnloadSceneAsync(oldGarden.sceneRef.sceneName);
		while (!unloadingOp.isDone)
		{
			yield return null;
		}
		if (prevSettings != null)
		{
			prevSettings.ApplySettings(null);
		}
		oldGarden.sceneRef.UnloadBundle(true);
		if (Application.isEditor)
		{
			IEnumerator initRoutine = GameLoadingScreen.InitAssetBundles();
			if (initRoutine != null)
			{
				yield return StartCoroutine(initRoutine);
			}
		}
		if (nextGarden.sceneRef.HasAssetBundle())
		{
			// The bundle-loading enumerator is stepped by hand, one step per frame, and a null
			// enumerator is skipped.
			IEnumerator loadingEnumerator = nextGarden.sceneRef.LoadAssetBundle();
			while (loadingEnumerator != null && loadingEnumerator.MoveNext())
			{
				yield return null;
			}
		}
		currentState = State.Loading;
		AsyncOperation loadingOp = nextGarden.sceneRef.LoadAsync(LoadSceneMode.Additive);
		// With activation off, Unity keeps isDone false until activation is allowed. This loop
		// switches it on on the first frame that allowActivation is true.
		loadingOp.allowSceneActivation = false;
		while (!loadingOp.isDone)
		{
			if (allowActivation)
			{
				loadingOp.allowSceneActivation = true;
			}
			yield return null;
		}
		SceneManager.SetActiveScene(SceneManager.GetSceneByName(nextGarden.scene.sceneName));
		GardenConstellation.OnLoadedNewGarden.CallSafe(nextGarden, LoadState.InSequence);
		currentState = State.NONE;
		levelLoadingRoutine = null;
		AssetBundleManager.m_AllowBundleUnloads = true;
	}

	public void SnapshotFadeIn()
	{
		GardenConstellation.OnSnapshotFadeIn.CallSafe();
	}
}
