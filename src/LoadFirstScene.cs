/*
 * Boot component that, in play mode only, initialises the level sequence, switches objects for the
 * China build and runs a load coroutine. The coroutine sets up asset bundles and the globals
 * scene, warms shaders and starts the highlighting system. It then loads the listed bundles one by
 * one, pads the wait up to a minimum delay and finally opens the intro scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using AssetBundles;
using HighlightingSystem;

[ExecuteInEditMode]
public class LoadFirstScene : MonoBehaviour
{
    public float delay;
    public LevelSequenceList levelSequenceList;

    public string[] loadAssetBundles;
    public string[] demo_loadAssetBundles;

    public GameObject[] enableForChina;
    public GameObject[] disableForChina;

    public float delayForChina = 6.5f;

    public Shader[] highlightingShadersBlurCutComposite;
    public Shader highlighterOpaqueShader;
    public Shader highlighterTransparentShader;
    public ShaderVariantCollection shadersToLoad;

    public void Start()
    {
        // ExecuteInEditMode also runs Start in the editor, so all boot work is kept to play mode.
        if ( Application.isPlaying )
        {
            levelSequenceList.Init();

            TogglePrefabsForChina(DemoBuildData.IsChinaBuild);

            if (DemoBuildData.IsChinaBuild)
            {
                // Language and full progress are set a tenth of a second later, and the China
                // build waits delayForChina instead of delay.
                CoroutineRunner.DoAfterDelay(0.1f, () =>
                    {
                        Localisation.instance.SetLang(GameLanguage.ChineseSimplified);
                        LevelSequenceList.instance.HackCompleteAllLevels();
                    });
                StartCoroutine(WaitThenLoad(delayForChina));
            }
            else
            {
                StartCoroutine(WaitThenLoad(delay));
            }
        }

    }

    void TogglePrefabsForChina(bool isChineseBuild)
    {
        foreach(GameObject go in enableForChina)
        {
            go.SetActive(isChineseBuild);
        }

        foreach (GameObject go in disableForChina)
        {
            go.SetActive(!isChineseBuild);
        }
    }

    IEnumerator WaitThenLoad(float delay)
    {
        yield return null;

        var bootAudioObject = new GameObject("BootAudio");
        bootAudioObject.AddComponent<BootAudio>();
        // DontSave keeps the object out of saved scenes.
        bootAudioObject.hideFlags = HideFlags.DontSave;

        // Real time is measured so loading counts toward the delay: with delay 3 and loading
        // taking 1.2 seconds, only 1.8 more are waited; if loading took longer, one frame is
        // waited.
        float timeBefore = Time.realtimeSinceStartup;

        yield return StartCoroutine(LoadGlobals());

        yield return null;

        if (shadersToLoad != null)
        {
            shadersToLoad.WarmUp();
            yield return null;
        }
        if (highlightingShadersBlurCutComposite != null && highlightingShadersBlurCutComposite.Length > 0)
        {
            HighlightingBase.Initialize(highlightingShadersBlurCutComposite, highlighterOpaqueShader, highlighterTransparentShader);
        }

        yield return null;

        yield return StartCoroutine(LoadBundles(!DemoBuildData.IsDemoBuild ? loadAssetBundles : demo_loadAssetBundles));

        float loadTimeTaken = Time.realtimeSinceStartup - timeBefore;

        if (delay > loadTimeTaken)
        {
            yield return new WaitForSeconds(delay - loadTimeTaken);
        }
        else
        {
            yield return null; //one extra frame to hide the top bar if it's enabled
        }

        GameLoadingScreen.LoadIntoScene(levelSequenceList.IntroScene.scene);
    }

    private IEnumerator LoadGlobals()
    {
        // InitAssetBundles may return null, in which case only the globals scene is loaded.
        var initRoutine = GameLoadingScreen.InitAssetBundles();
        if(initRoutine != null)
        {
            yield return StartCoroutine(initRoutine);
        }

        yield return StartCoroutine(GameLoadingScreen.LoadGlobalsScene());
    }

    private IEnumerator LoadBundles(string[] bundles)
    {
        // Bundles load one at a time, each polled every frame until done; a null operation is
        // skipped.
        foreach (string path in bundles)
        {
            var loadOp = AssetBundleManager.LoadAssetBundleAsync(path);
            if(loadOp != null)
            {
                while(!loadOp.IsDone())
                {
                    yield return null;
                }
            }
        }
    }
}
