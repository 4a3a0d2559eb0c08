/*
 * Drives every scene transition. Static entry points store the requested scenes in shared static
 * state and open a loading scene. That scene's instance then runs one coroutine: fade in, unload
 * the old scenes and their bundles, warm shaders, load the globals scene, fetch asset bundles,
 * load the targets one by one or together, fade out and unload itself. The static scenesToLoad
 * array doubles as the in-progress flag. It is set before the loading scene opens and is cleared
 * only at the very end of that coroutine. Static events let other code react at start, after
 * globals load, when scenes finish and when all is done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using AssetBundles;

public class GameLoadingScreen : MonoBehaviour
{
    public Graphic panelToTint;
    public EpicColourTinter useReverseColour;
    public Camera loadingCamera;

    public float fadeInTime;
    public AnimationCurve fadeInCurve;

    public float fadeOutTime;
    public AnimationCurve fadeOutCurve;

    public CanvasGroup fadeGroup;
    public Animator spinnerAnimator;

    [Header("Fade Settings")]
    public Color fadeColor = Color.black;
    public Color ssColour = Color.white;
    public bool showLetterbox = true;

    [Header("Loading")]
    public float minimumLoadTime;
    public bool loadAllScenesTogether = false;
    public GameObject[] deleteDuringLoad;

    public Text debugText;

    public ManualAnimation loadingProgressDisplay;
    public ManualAnimation loadingProgressDisplay2;
    public ManualAnimation sceneLoadingProgress;

    public Image loadingShadersImageLol;

    const string GLOBALS_SCENE = "Globals";
    const string SceneDontDestroyOnLoad = "DontDestroyOnLoad";

    /// <summary>
    /// Non-null from LoadSceneGroup until the end of RunLoadingCoroutine; IsLoading reads it, and
    /// Awake depends on it being set before the loading scene opens.
    /// </summary>
    private static AssetBundleSceneReference[] scenesToLoad = null;
    /// <summary>
    /// Index into scenesToLoad of the scene made active after loading, e.g. 1 when a garden follows
    /// its constellation scene.
    /// </summary>
    private static int sceneToMakeActive;
    /// <summary>
    /// Chooses the tint pair in Awake: true puts ssColour on the panel and fadeColor on the reverse
    /// tinter, false swaps them.
    /// </summary>
    static bool doSnapshotLoading = false;
    static Coroutine loadingRoutine;

    public static event System.Action OnLoadSceneStarted;
    public static event System.Action OnGlobalSceneLoaded;
    public static event System.Action<SceneReference[]> OnLoadSceneFinished;
    public static event System.Action<GameLoadingScreen> OnGameLoadingScreenShown;
    public static event System.Action OnLoadingCompletelyFinished;

    /// <summary>
    /// These getters read the singletons on every access, so they only work once LevelSequenceList
    /// and DemoBuildData instances exist.
    /// </summary>
    static SceneReference LOADING_SCENE { get { return LevelSequenceList.instance.loadingScene; } }
    static AssetBundleSceneReference OVERWORLD_SCENE { get { return LevelSequenceList.instance.OverworldMapScene.sceneRef; } }
    static AssetBundleSceneReference INTRO_SCENE { get { return LevelSequenceList.instance.IntroScene.sceneRef; } }
    static AssetBundleSceneReference OUTRO_SCENE { get { return LevelSequenceList.instance.OutroScene.sceneRef; } }

    static SceneReference DEMO_LOADING_SCENE { get { return DemoBuildData.instance.demoLoadingScreen; } }

    public static bool IsLoading()
    {
        return scenesToLoad != null;
    }

    /// <summary>
    /// Matches by scene name against every entry of the pending group; returns false whenever
    /// nothing is loading.
    /// </summary>
    public static bool IsLoadingIntoOverworld()
    {
        if (scenesToLoad != null)
        {
            for(int i = 0; i < scenesToLoad.Length; i++)
            {
                if(scenesToLoad[i].sceneName == OVERWORLD_SCENE.sceneName)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static GardenData previouslyLoadedGarden { get; private set; }
    public static GardenData lastGardenRequested { get; private set; }

    public static void SetLastGardenRequested(GardenData garden)
    {
        lastGardenRequested = garden;
    }

    public static void LoadStartScene()
    {
        LoadIntoScene(INTRO_SCENE);
    }

    public static void LoadOutroScene()
    {
        LoadIntoScene(OUTRO_SCENE);
    }

    public static void LoadIntoOverworld(bool fromSnapshot = false)
    {
        doSnapshotLoading = fromSnapshot;
        InternalLoadSceneGroup(new [] {OVERWORLD_SCENE}, 0);
    }

    public static void LoadIntoScene(AssetBundleSceneReference scene)
    {
        doSnapshotLoading = false;
        InternalLoadSceneGroup(new[] { scene }, 0);
    }

    public static void LoadIntoSceneViaWhite(AssetBundleSceneReference scene)
    {
        doSnapshotLoading = true;
        InternalLoadSceneGroup(new[] { scene }, 0);
    }

    /// <summary>
    /// A null garden falls back to the intro scene; otherwise the constellation scene and garden
    /// load through the demo loading scene, with index 1, the garden, made active.
    /// </summary>
    public static void DemoLoadGarden(GardenData garden)
    {
        if (garden == null)
        {
            LoadStartScene();
        }
        else
        {
            lastGardenRequested = garden;

            AssetBundleSceneReference[] sceneGroup = new[]
            {
                garden.memory.constellationSceneRef,
                garden.sceneRef,
            };

            LoadSceneGroup(sceneGroup, DEMO_LOADING_SCENE, 1);
        }
    }

    /// <summary>
    /// Demo builds go through the demo loading scene, all others through the regular one; both end
    /// in the same LoadSceneGroup.
    /// </summary>
    static void InternalLoadSceneGroup(AssetBundleSceneReference[] refs, int makeActive)
    {
        if(DemoBuildData.IsDemoBuild)
        {
            DemoLoadSceneGroup(refs, makeActive);
        }
        else
        {
            LoadSceneGroup(refs, makeActive);
        }
    }


    /// <summary>
    /// With a valid memory the constellation scene loads first and the garden at index 1 becomes
    /// active, tinted per GardenDataUtils.IsSnapshot; otherwise only the garden loads at index 0
    /// with the normal tint.
    /// </summary>
    public static void LoadIntoGarden(GardenData garden)
    {
        lastGardenRequested = garden;
        if(garden.memory != null && garden.memory.IsValid())
        {
            doSnapshotLoading = GardenDataUtils.IsSnapshot(garden);
            InternalLoadSceneGroup(new AssetBundleSceneReference[] {
                garden.memory.constellationSceneRef,
                garden.sceneRef,
            }, 1);
        }
        else
        {
            doSnapshotLoading = false;
            InternalLoadSceneGroup(new AssetBundleSceneReference[] {
                garden.sceneRef,
            }, 0);
        }
    }

    /// <summary>
    /// Temporary texture holding the last captured frame; Awake switches the panel to white while
    /// it is set, and it is released on the next capture or when the loading screen is destroyed.
    /// </summary>
    public static RenderTexture lastFrameCapture;
    /// <summary>
    /// Releases any previous capture, allocates one texture sized to the first camera, and renders
    /// each camera without its own target into it, restoring a null target afterwards; cameras
    /// already rendering to a texture are skipped.
    /// </summary>
    public static void CaptureFrame(params Camera[] cams)
    {
        if (lastFrameCapture != null)
            RenderTexture.ReleaseTemporary(lastFrameCapture);
        if (cams.Length > 0)
        {
            lastFrameCapture = RenderTexture.GetTemporary(cams[0].pixelWidth, cams[0].pixelHeight, 0, RenderTextureFormat.Default);
            for (int i = 0; i < cams.Length; i++)
            {
                if (cams[i].targetTexture == null)
                {
                    cams[i].targetTexture = lastFrameCapture;
                    cams[i].Render();
                    cams[i].targetTexture = null;
                }
            }
        }
    }

    /// <summary>
    /// Conveniance function for the loading scene.
    /// </summary>
    public static void LoadIntoFirstGarden()
    {
        // Uses the first garden of the first memory in the level sequence.
        LoadIntoGarden(LevelSequenceList.instance.memories[0].gardens[0]);
    }

    static void LoadSceneGroup(AssetBundleSceneReference[] sceneGroup, int sceneToMakeActive)
    {
        LoadSceneGroup(sceneGroup, GameLoadingScreen.LOADING_SCENE, sceneToMakeActive);
    }

    static void DemoLoadSceneGroup(AssetBundleSceneReference[] sceneGroup, int sceneToMakeActive)
    {
        LoadSceneGroup(sceneGroup, GameLoadingScreen.DEMO_LOADING_SCENE, sceneToMakeActive);
    }

    /// <summary>
    /// Unity's AsyncOperation.progress halts at 0.9 while allowSceneActivation is false; the
    /// parallel loader treats reaching it as loaded and waiting for activation.
    /// </summary>
    const float UNITY_LOAD_READY_PERCENT = 0.9f;

    /// <summary>
    /// Logs the previous garden and open scenes, then drops a request while another is pending,
    /// logging an error. Otherwise it raises OnLoadSceneStarted, stores the group and active index
    /// in static state and opens the loading scene, additively by default, whose Awake picks the
    /// stored request up.
    /// </summary>
    static void LoadSceneGroup(AssetBundleSceneReference[] sceneGroup, SceneReference useLoadingScene, int sceneToMakeActive, LoadSceneMode loadSceneMode = LoadSceneMode.Additive)
    {
        previouslyLoadedGarden = SceneLoaderManager.GetLoadedGarden();
        var garden = previouslyLoadedGarden;
        string s = "Previous loaded garden: {0}\nopenScenes:{1}";
        object[] formatArgs = new object[]
        {
            previouslyLoadedGarden == null ? "NULL" : previouslyLoadedGarden.gardenName,
            ListUtils.PrintList(SceneReference.GetOpenScenes(), x => x.name),
        };
        Debug.LogFormat(garden, s, formatArgs);

        // This check precedes the assignments below so a pending group is never overwritten
        // mid-load.
        if (IsLoading())
        {
            Debug.LogErrorFormat("Already loading levels {0}",  ListUtils.PrintList(scenesToLoad));
            return;
        }

        OnLoadSceneStarted.CallSafe();
        scenesToLoad = sceneGroup;
        GameLoadingScreen.sceneToMakeActive = sceneToMakeActive;
        SceneManager.LoadScene(useLoadingScene.sceneName, loadSceneMode);      
    }

    /// <summary>
    /// Start runs after Awake, so listeners receive the instance once the loading coroutine has
    /// already begun.
    /// </summary>
    void Start()
    {
        OnGameLoadingScreenShown.CallSafe(this);
    }

    /// <summary>
    /// Opening the loading scene with nothing queued redirects to the intro scene. Otherwise the
    /// fade group starts transparent and the tint is picked: white if a frame capture exists, else
    /// the snapshot-dependent pair.
    /// </summary>
    void Awake()
    {
        if (IsLoading() == false)
        {
            LoadStartScene();
            return;
        }
        fadeGroup.alpha = 0;
        if (panelToTint != null)
        {
            Color reverseColor = Color.black;
            if (lastFrameCapture != null)
            {
                panelToTint.color = Color.white;
                reverseColor = Color.black;
            }
            else
            {
                panelToTint.color = doSnapshotLoading ? ssColour : fadeColor;
                reverseColor = doSnapshotLoading ? fadeColor : ssColour;
            }

            // Do one frame after awake to allow EpicColourTinter to register itself in OnEnable
            CoroutineRunner.CallbackThisFrame(() =>
            {
                useReverseColour.SafeSetColour(reverseColor);
            });
        }
        // Handle kept in a static field and cleared at the end of the routine.
        loadingRoutine = StartCoroutine(RunLoadingCoroutine());
    }

    void OnDestroy()
    {
        if (lastFrameCapture != null)
        {
            RenderTexture.ReleaseTemporary(lastFrameCapture);
            lastFrameCapture = null;
        }
    }

    /// <summary>
    /// Keeps the globals scene, Unity's DontDestroyOnLoad scene and both loading scenes; every
    /// other open scene is unloaded by RunLoadingCoroutine.
    /// </summary>
    public bool ShouldBeDestroyed(Scene scene)
    {
        return scene.name != GLOBALS_SCENE && 
            scene.name != SceneDontDestroyOnLoad &&
            scene.name != LOADING_SCENE.sceneName &&
            scene.name != DEMO_LOADING_SCENE.sceneName;
    }

    /// <summary>
    /// Initialises the bundle manager with the root directory only when no base URL is set yet;
    /// otherwise returns null, which callers must check before starting it as a coroutine.
    /// </summary>
    public static IEnumerator InitAssetBundles()
    {
        if (string.IsNullOrEmpty(AssetBundleManager.BaseDownloadingURL))
        {
            AssetBundleManager.SetSourceAssetBundleDirectory("/");
            return AssetBundleManager.Initialize();
        }

        return null;
    }

    /// <summary>
    /// Only when globals isn't open yet: steps the bundle load and then the additive scene load by
    /// hand with MoveNext, one frame per step, and raises OnGlobalSceneLoaded in that case alone.
    /// </summary>
    public static IEnumerator LoadGlobalsScene()
    {
        AssetBundleSceneReference globalsScene = LevelSequenceList.instance.globals;
        if (!globalsScene.IsSceneOpen())
        {
            IEnumerator bundleLoad = globalsScene.LoadAssetBundle();
            while (bundleLoad != null && bundleLoad.MoveNext())
            {
                yield return null;
            }

            IEnumerator sceneLoading = globalsScene.LoadSceneBundleAsync(additive: true);
            while (sceneLoading != null && sceneLoading.MoveNext())
            {
                yield return null;
            }
            OnGlobalSceneLoaded.CallSafe();
        }
    }

    /// <summary>
    /// Looks the name up as a garden scene, then as a memory's constellation scene, then as the
    /// overworld, intro or outro scene; a name matching none leaves its bundle loaded. The three
    /// fixed scenes pass false to UnloadBundle, unlike gardens and memories.
    /// </summary>
    void UnloadBundleForScene(string sceneName)
    {
        GardenData garden = SceneLoaderManager.GetGardenBySceneName(sceneName);
        if(garden != null)
        {
            garden.scene.UnloadBundle();
        }
        else
        {
            MemorySequenceData memory = SceneLoaderManager.GetMemoryBySceneName(sceneName);
            if(memory != null)
            {
                memory.constellationSceneRef.UnloadBundle();
            }
            else
            {
                if (OVERWORLD_SCENE.sceneName == sceneName)
                    OVERWORLD_SCENE.UnloadBundle(false);
                else if (INTRO_SCENE.sceneName == sceneName)
                    INTRO_SCENE.UnloadBundle(false);
                else if (OUTRO_SCENE.sceneName == sceneName)
                    OUTRO_SCENE.UnloadBundle(false);
            }
        }
    }

    /// <summary>
    /// Bundle unloads are blocked for the whole sequence and re-enabled just before the static
    /// state is cleared.
    /// </summary>
    IEnumerator RunLoadingCoroutine()
    {
        AssetBundleManager.m_AllowBundleUnloads = false;

        yield return StartCoroutine(FadeToAlpha(1, this.fadeInTime, this.fadeInCurve));

        // stepwise unload of all previouly loaded scenes
        {
            // Runs from the last index down so that removing a scene never shifts the indices
            // still to be visited.
            for(int i = SceneManager.sceneCount-1; i >= 0; i--)
            {
                Scene scn = SceneManager.GetSceneAt(i);
                if (ShouldBeDestroyed(scn))
                {
                    var sceneNameToUnload = scn.name; //Don't directly reference scn since we're capturing it.
                    yield return SceneManager.UnloadSceneAsync(scn);
                    // The bundle is released only after its scene has finished unloading.
                    UnloadBundleForScene(sceneNameToUnload);
                }
            }
        }
        
        yield return null;

        MemorySequenceData loadingMemory = null;
        // Shaders are warmed only when the requested garden's constellation scene is in this
        // group, i.e. a garden loaded together with its memory.
        if (lastGardenRequested != null && lastGardenRequested.memory != null && ListUtils.Contains(scenesToLoad, lastGardenRequested.memory.constellationSceneRef))
        {
            loadingMemory = lastGardenRequested.memory;
        }

        // very important that shaders happen after fade in and old scene unload but before loading in new scenes from bundles (which will fragment heap and require more GC)
        if (loadingMemory != null)
        {
            if (loadingMemory.shadersToPreloadForSequence != null && !loadingMemory.shadersToPreloadForSequence.isWarmedUp)
            {
                yield return null;
                loadingMemory.shadersToPreloadForSequence.WarmUp();
            }
        }

        IEnumerator initRoutine = InitAssetBundles();
        if (initRoutine != null)
        {
            yield return StartCoroutine(initRoutine);
        }

        yield return StartCoroutine(LoadGlobalsScene());

        yield return null;

        // Objects listed here are destroyed after globals load and before bundle loading.
        if (deleteDuringLoad != null)
        {
            foreach (var go in deleteDuringLoad)
            {
                Destroy(go);
            }
        }

        yield return null;

        // Bundle time counts toward minimumLoadTime: a 3 s minimum with bundles taking 1.2 s
        // leaves 1.8 s for scene loading, and bundles taking 3 s or more leave 0.
        float preBundleTime = Time.realtimeSinceStartup;
        yield return StartCoroutine(LoadBundles(scenesToLoad));
        float minLoadTime = Mathf.Max(0, minimumLoadTime - (Time.realtimeSinceStartup - preBundleTime));

        if (loadAllScenesTogether)
        {
            yield return StartCoroutine(LoadAllScenesParallel(scenesToLoad, sceneToMakeActive, minLoadTime));
        }
        else
        {
            yield return StartCoroutine(LoadAllScenesSequential(scenesToLoad, sceneToMakeActive, minLoadTime));
        }

        OnLoadSceneFinished.CallSafe(scenesToLoad);

        // While screen recording the fade-out is skipped and the overlay hidden at once.
        if (ScreenRecorder.EnableScreenRecording)
        {
            fadeGroup.alpha = 0;
        }
        else
        {
            yield return StartCoroutine(FadeToAlpha(0, this.fadeOutTime, this.fadeOutCurve));
        }

        // The unload is not awaited, so the static state below is reset in this same frame.
        SceneManager.UnloadSceneAsync(this.gameObject.scene.name);

        AssetBundleManager.m_AllowBundleUnloads = true;

        // Clearing this ends IsLoading, letting the next LoadSceneGroup through.
        scenesToLoad = null;
        loadingRoutine = null;

        OnLoadingCompletelyFinished.CallSafe();
    }

    static bool WasJustLoaded(AssetBundleSceneReference[] loaded, string bundleName)
    {
        for (int i = 0; i < loaded.Length; i++)
        {
            if (loaded[i].assetBundleName == bundleName)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Each display helper sets one ManualAnimation's normalised play time and does nothing if that
    /// animation isn't assigned.
    /// </summary>
    void ShowAssetBundleProgress(float progress)
    {
        if (loadingProgressDisplay != null)
        {
            loadingProgressDisplay.normalisedPlayTime = progress;
        }
    }

    void ShowAssetBundleProgress2(float progress)
    {
        if (loadingProgressDisplay2 != null)
        {
            loadingProgressDisplay2.normalisedPlayTime = progress;
        }
    }

    void ShowsSceneLoadProgress(float progress)
    {
        if (sceneLoadingProgress != null)
        {
            sceneLoadingProgress.normalisedPlayTime = progress;
        }
    }

    /// <summary>
    /// Each scene gets an equal slice of the bar: with 4 scenes the slice is 0.25, so scene 2
    /// reports 0.5 plus 0.25 times its operation's progress. Scenes without a bundle are skipped
    /// and their slice stays unfilled.
    /// </summary>
    IEnumerator LoadBundles(AssetBundleSceneReference[] scenesToLoad)
    {
        Debug.LogFormat("Loading From Asset Bundles");

        for (int i = 0; i < scenesToLoad.Length; i++)
        {
            if (scenesToLoad[i].HasAssetBundle())
            {
                float stepSize = 1f / scenesToLoad.Length;
                float minProg = i * stepSize;

                ShowAssetBundleProgress2(minProg);

                // A local, distinct from the static loadingRoutine field.
                IEnumerator loadingRoutine = scenesToLoad[i].LoadAssetBundle();
                while (loadingRoutine != null && loadingRoutine.MoveNext())
                {
                    // Only AssetBundleLoadOperation enumerators report progress; others are just
                    // advanced.
                    if (loadingRoutine is AssetBundleLoadOperation)
                    {
                        AssetBundleLoadOperation op = (loadingRoutine as AssetBundleLoadOperation);
                        ShowAssetBundleProgress2(minProg + stepSize * op.GetProgress());
                    }
                    yield return null;
                }
                
            }
        }
    }

    // Unity progress is a serious innacurate heap of dung so we'll have to cater for it not going to 1 or not even getting close
    int maxCount;
    private void Update()
    {
        maxCount = Mathf.Max(maxCount, AssetBundleManager.GetInProgressOperations());

        if(maxCount > 0f)
        {
            float progress = AssetBundleManager.EstimateFullProgress();
            ShowAssetBundleProgress(progress);
        }

        if (debugText != null)
        {
            // Per-operation debug strings are shown only while D.isDebug is true; otherwise the
            // text is hidden.
            if (D.isDebug)
            {
                debugText.enabled = true;
                debugText.text = ListUtils.PrintList(AssetBundleManager.GetDebugProgressStrings(), "\n", string.Empty, string.Empty);
            }
            else
            {
                debugText.enabled = false;
            }
        }
    }

    /// <summary>
    /// Lerps from the current alpha to the target, shaping time/duration through the curve, then
    /// snaps exactly to the target; a zero duration skips the loop. The spinner receives the target
    /// alpha each frame, not the interpolated value.
    /// </summary>
    IEnumerator FadeToAlpha(float alpha, float duration, AnimationCurve curve)
    {
        float prevAlpha = fadeGroup.alpha;
        float time = 0;

        while (time < duration)
        {
            time += Time.deltaTime;
            fadeGroup.alpha = Mathf.Lerp(prevAlpha, alpha, curve.Evaluate(time / duration));
            spinnerAnimator.SetFloat("Alpha", alpha);
            yield return null;
        }

        fadeGroup.alpha = alpha;
        spinnerAnimator.SetFloat("Alpha", alpha);

        yield return null;
    }


    /// <summary>
    /// Loads scenes one at a time. Every scene but the last activates as soon as it is ready; the
    /// last holds activation until the accumulated loadTime passes minimumLoadTime. Progress for
    /// scene i of n is (i + progress) / n, e.g. scene 1 of 2 at 0.5 shows 0.75.
    /// </summary>
    IEnumerator LoadAllScenesSequential(AssetBundleSceneReference[] scenesToLoad, int sceneToMakeActive, float minimumLoadTime)
    {
        float loadTime = 0;

        ShowsSceneLoadProgress(0);

        for (int i = 0; i < scenesToLoad.Length; i++)
        {
            loadTime += Time.deltaTime;

            var loader = scenesToLoad[i].LoadAsync();
            bool isLast = i == scenesToLoad.Length - 1;

            loader.allowSceneActivation = !isLast;
            Debug.LogFormat("SceneManager.LoadSceneAsync({0}, allow:{1}) : {2}", scenesToLoad[i], !isLast, loadTime);

            while (!loader.isDone)
            {
                float stepSize = 1f / scenesToLoad.Length;

                ShowsSceneLoadProgress((i + loader.progress) * stepSize);

                loadTime += Time.deltaTime;

                yield return null;
                // due to the mysterious and seemingly arbitrary target frame
                // of 90% come upon by the designers of the AsyncOperation API,
                // we have to basically ignore their provided progress stats
                // and simply time the load cycles to get the accurate effect
                // of the load was a true 100% to ensure minimum load times
                // are met.
                if (isLast && loadTime > minimumLoadTime)
                {
                    Debug.LogFormat("Loading({0})..  time {1} > {2}", scenesToLoad[i], loadTime, minimumLoadTime);
                    loader.allowSceneActivation = true;
                    // Clearing isLast keeps this branch from running again on later frames.
                    isLast = false;
                }
            }

            yield return null;

            // The active scene is set one frame after loading finishes; an index outside the group
            // never matches.
            if (i == sceneToMakeActive)
            {
                SceneManager.SetActiveScene(SceneManager.GetSceneByName(scenesToLoad[i].sceneName));
            }
        }

        ShowsSceneLoadProgress(1f);
    }

    /// <summary>
    /// Starts every load with activation held, waits out the full minimumLoadTime, then polls until
    /// each loader is done or at 0.9, yielding one frame per loader checked. It then releases
    /// activation for all and waits for each to finish.
    /// </summary>
    IEnumerator LoadAllScenesParallel(AssetBundleSceneReference[] scenesToLoad, int sceneToMakeActive, float minimumLoadTime)
    {
        ShowsSceneLoadProgress(0);

        float loadTime = 0;

        AsyncOperation[] loaders = new AsyncOperation[scenesToLoad.Length];
        for (int i = 0; i < scenesToLoad.Length; i++)
        {
            loaders[i] = scenesToLoad[i].LoadAsync();
            loaders[i].allowSceneActivation = false;
        }

        while (loadTime < minimumLoadTime)
        {
            loadTime += Time.deltaTime;
            yield return null;
        }

        bool allReady = false;
        while (!allReady)
        {
            float sumProgress = 0f;
            allReady = true;
            for (int i = 0; i < loaders.Length; i++)
            {
                allReady = allReady && (loaders[i].isDone || loaders[i].progress >= UNITY_LOAD_READY_PERCENT);
                sumProgress += loaders[i].progress;

                yield return null;
            }
            // Reports the plain sum of the loaders' progress, e.g. two loaders at 0.9 give 1.8.
            ShowsSceneLoadProgress(sumProgress);
        }


        for (int i = 0; i < loaders.Length; i++)
        {
            loaders[i].allowSceneActivation = true;
        }

        // Wait properly until all loading is complete
        for (int i = 0; i < loaders.Length; i++)
        {
            while (!loaders[i].isDone)
            {
                yield return null;
            }
        }

        ShowsSceneLoadProgress(1);
        // sceneToMakeActive must be a valid index into the group here.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(scenesToLoad[sceneToMakeActive].sceneName));
    }
}
