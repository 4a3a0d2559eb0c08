/*
 * Keeps the scene's lighting in step with a SceneLightingSettings asset. ApplySettings runs at
 * start and whenever the settings property is assigned. It rebuilds particle and skybox instances
 * under a container child, puts the ocean material on the object tagged "Ocean", copies fog values
 * to a FogController, sets global shader colours and styles the directional light. It then raises
 * two static events so listeners can refresh. Inspector override fields take precedence over the
 * matching values in the asset. In edit mode Update keeps calling Init so the controllers and a
 * light stay present.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class SceneLightingController : SingletonMonoBehaviour<SceneLightingController> {
  #region Variables
  /// <summary>
  /// When false, ApplyLightSettings copies no fog values and unlocks the fog controller (hideFlags
  /// None) so it can be edited by hand.
  /// </summary>
  public bool useDefaultFog = true;
  // Child Objects
  [DefaultSelf(PropertyFlags.DISABLED)] public FogController fogController;
  [DefaultSelf(PropertyFlags.DISABLED)] public SkyboxController skyboxController;
  [DefaultChildNamed(typeof(Light), "Light", DefaultChildNamedAttribute.MatchType.CONTAINS)]
  public Light directionalLight;
  // Overrides
  [Header("Overrides")]
  public GameObject environmentParticles;
  public GameObject skyboxPrefab;
  // Settings
  public Material oceanMaterialOverride { get; set; }

  [Header("SceneLightingSettings reference")] 
	public SceneLightingSettings settingsA;
  [NonSerialized] 
	private SceneLightingSettings resolvedSettings;
  /// <summary>
  /// Assigning through this property reapplies everything at once; writing settingsA directly does
  /// not.
  /// </summary>
  public SceneLightingSettings settings {
    get { return settingsA; }
    set { 
		settingsA = value;
		ApplySettings();
		}
  }
  // Events
  public static event Action OnSceneLightingChanged;
  /// <summary>
  /// Raised at the end of ApplySettings with the assigned settings' global material properties and
  /// colour group.
  /// </summary>
  public static event SceneLightingMaterialsPropertiesChanged OnSceneLightingMaterialsPropertiesChanged;

  /// <summary>
  /// Parent of the spawned particle and skybox instances; every ApplySettings destroys its children
  /// first, so anything placed under it by hand is lost.
  /// </summary>
  [SerializeField] [HideInInspector] public Transform container;
 
  private Coroutine applySettingsCoroutine;

  #endregion

  /// <summary>
  /// Searched by tag on every call; yields null when no active object carries the "Ocean" tag.
  /// </summary>
  public GameObject GetOceanGameObject() {
    return GameObject.FindWithTag("Ocean");
  }

  /// <summary>
  /// These getters read settings whenever the override is null, so they need settings assigned.
  /// </summary>
  private Material GetOcean() {
    return oceanMaterialOverride != null ? oceanMaterialOverride : settings.oceanMaterial;
  }

  private GameObject GetParticles() {
    return environmentParticles != null ? environmentParticles : settings.environmentParticles;
  }

  private GameObject GetSkybox() {
    return skyboxPrefab != null ? skyboxPrefab : settings.skyboxPrefab;
  }

  
  /// <summary>
  /// Applies once before Init, then in play mode once more after a 0.01 s delay, so that second
  /// pass runs after Init has found or created the light.
  /// </summary>
  private void Start() {
    if (settings != null) {
      ApplySettings();
    }
    Init();
    if (Application.isPlaying) {
	applySettingsCoroutine = CoroutineRunner.DoAfterDelay(0.01f, () => {
          if (settings != null) {
            ApplySettings();
          }
        });
    }
  }

  /// <summary>
  /// Stops a pending delayed apply so its callback does not run after this object is gone.
  /// </summary>
  protected override void OnDestroy() {
    if (applySettingsCoroutine != null) {
      CoroutineRunner.instance.StopCoroutine(applySettingsCoroutine);
      applySettingsCoroutine = null;
    }
    if (resolvedSettings != null) {
      Destroy(resolvedSettings.skybox);
      Destroy(resolvedSettings.oceanMaterial);
      Destroy(resolvedSettings.colourGroup);
      Destroy(resolvedSettings.globalMaterialProperties);
      Destroy(resolvedSettings);
      resolvedSettings = null;
    }
    base.OnDestroy();
  }

  /// <summary>
  /// Only runs in edit mode; Init's null checks make it do nothing once every reference is set.
  /// </summary>
  private void Update() {
    if (!Application.isPlaying) {
      Init();
    }
  }

  /// <summary>
  /// Both controllers are re-fetched if either is missing. The light is taken from a child first,
  /// then from any scene Light (kept only if directional, then renamed), else a new one is created.
  /// A newly found light is reparented here with its local transform kept.
  /// </summary>
  private void Init() {
    if (fogController == null || skyboxController == null) {
      fogController = this.GetOrAddComponent<FogController>();
      skyboxController = this.GetOrAddComponent<SkyboxController>();
    }
    if (directionalLight == null) {
      directionalLight = GetComponentInChildren<Light>();
      if (directionalLight == null) {
        directionalLight = GameObject.FindObjectOfType<Light>();
        if (directionalLight != null) {
          if (directionalLight.type != LightType.Directional) {
            directionalLight = null;
          } else {
            directionalLight.name = "World Light";
          }
        }
      }
      if (directionalLight == null) {
        directionalLight = new GameObject("World Light").AddComponent<Light>();
      }
      directionalLight.transform.SetParent(transform, false);
      // Places the new light ten units back along the default angle and aims it at the origin, so
      // its forward direction matches that angle; for example an angle of (0, -1, 0) puts the
      // light at (0, 10, 0) looking straight down. With no settings assigned yet the light is left
      // where it is, and settings assigned later only colour it.
      if (settings != null) {
        directionalLight.transform.position = settings.defaultLightAngle * -10f;
        directionalLight.transform.LookAt(Vector3.zero, Vector3.up);
        settings.ApplySettings(directionalLight);
      }
    }
  }

  public void ApplySettings() {
    if (container == null) {
      container = transform.FindCreateChild("Container");
    }
    // Clearing first keeps repeated calls from stacking copies of the particles and skybox.
    container.DestroyChildren();
    var environmentParticles = GetParticles();
    if (environmentParticles != null) {
      var envGameObject = environmentParticles.CreateFromPrefab<GameObject>();
      envGameObject.transform.SetParent(container, false);
    }
    var skyboxPrefab = GetSkybox();
    if (skyboxPrefab != null) {
      var skyboxGameObject = skyboxPrefab.CreateFromPrefab<GameObject>();
      skyboxGameObject.transform.SetParent(container, false);
    }

    var oceanMaterial = GetOcean();
    var oceanGem_Jade = GetOceanGameObject();
    // Needs both a material and a tagged ocean object; otherwise the ocean is left as it is.
    if (oceanMaterial != null && oceanGem_Jade != null) {
      oceanGem_Jade.GetComponent<MeshRenderer>().sharedMaterial = oceanMaterial;
    }
    // force controllers to be on this gameobject

    if (fogController == null || skyboxController == null) {
      fogController = this.GetOrAddComponent<FogController>();
      skyboxController = this.GetOrAddComponent<SkyboxController>();
    }
    // Runs after the controllers are ensured above, since ApplyLightSettings writes to both.
    ApplyLightSettings(settings);
    if (OnSceneLightingChanged != null) {
      var invocations = OnSceneLightingChanged.GetInvocationList();
      for (var i = 0; i < invocations.Length; i++) {
        (invocations[i] as Action).Invoke();
      }
    }

    if (OnSceneLightingMaterialsPropertiesChanged != null) {
      OnSceneLightingMaterialsPropertiesChanged(settings.globalMaterialProperties, settings.colourGroup);
    }
  }

  private void ApplyLightSettings(SceneLightingSettings settings) {
    // Fog values are copied and the component is locked so hand edits can't drift from the asset.
    if (useDefaultFog) {
      fogController.LinearFogBottom = settings.LinearFogBottom;
      fogController.LinearFogTop = settings.LinearFogTop;
      fogController.fogGradient = settings.LinearFogTexture;
      fogController.fogNoise = settings.FogNoiseTexture;
      fogController.fogNoiseHeight = settings.FogNoiseHeight;
      fogController.fogNoiseScale = settings.FogNoiseScale;
      fogController.fogNoiseSpeed = settings.FogNoiseSpeed;
      fogController.OceanFogHeight = settings.OceanFogHeight;
      fogController.OceanFogBlend = settings.OceanFogBlend;
      fogController.ProjectFogMult = settings.ProjectionFogMultiplier;
      fogController.hideFlags = HideFlags.NotEditable;
    } else {
      fogController.hideFlags = HideFlags.None;
    }
	// Global colours reach every shader that reads these property names.
	Shader.SetGlobalColor("TGB_GlobalHighlightColor", settings.GlobalHighlightColor);
	Shader.SetGlobalColor("TGB_GlobalShadowColor", settings.GlobalShadowColor);
    Shader.SetGlobalColor("TGB_OverworldFogColor", settings.overWorldFogColor);
    skyboxController.hideFlags = HideFlags.NotEditable;
    // Called after the fog fields are written so the skybox picks up the new values.
    skyboxController.UpdateFog();
    settings.ApplySettings(directionalLight);
  }

  #region Delegates
  public delegate void SceneLightingMaterialsPropertiesChanged(RendererMaterialPropertyData propertyData, VPaintColourGroup colourGroup);
  #endregion
}
