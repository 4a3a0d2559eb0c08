/*
 * Applies an image-effect material in OnRenderImage. It switches this and related camera renderers
 * on or off in response to two static settings: a persisted post-FX flag and a debug flags value.
 * Instances subscribe to the static events in Start during play mode and unsubscribe in OnDestroy.
 */
using System;

using UnityEngine;
using UnityEngine.PostProcessing;
using HighlightingSystem;
using StencilSystem;

[ExecuteInEditMode]
public class PostProcessingEffect : MonoBehaviour
{
    public static bool doBlitting = true;
    public bool effectOn;
    public Material shaderMat;

    Material mat;

    public static event Action<bool> OnTogglePostFX;
    public static bool fxEnabled
    {
        // Stored in PlayerPrefs under postFXEnabled; a missing key counts as enabled.
        get => 1 == PlayerPrefs.GetInt("postFXEnabled", 1);
        set 
        {
            PlayerPrefs.SetInt("postFXEnabled", value?1:0);
            OnTogglePostFX.CallSafe(value);
        }
    }

    static PostProcessingEnum debugEffects = PostProcessingEnum.STACK_POSTFX_STENCIL_HIGHLGHT;
    public static bool HighlightingEnabled => fxEnabled && (PostProcessingEffect.debugEffects & PostProcessingEnum.HIGHLIGHTING) != 0;

    static event Action<PostProcessingEnum> OnEffectsToggled;
    public static PostProcessingEnum DebugEffects
    {
        get => debugEffects;
        set 
        {
            debugEffects = value;
            OnEffectsToggled.CallSafe(value);
        }
    }

	void Start()
    {
        if (Application.isPlaying) 
        {
            OnTogglePostFX += PostProcessingEffect_OnTogglePostFX;
            // Applies the stored setting at once, since the event fires only on later changes.
            PostProcessingEffect_OnTogglePostFX(fxEnabled);
            OnEffectsToggled += PostProcessingEffect_OnEffectsToggled;
        }
    }
    void OnDestroy() 
    {
        // The events are static, so without this they would keep calling destroyed components.
        OnTogglePostFX -= PostProcessingEffect_OnTogglePostFX;
        OnEffectsToggled -= PostProcessingEffect_OnEffectsToggled;
    }

    void PostProcessingEffect_OnEffectsToggled(PostProcessingEnum effects)
    {
        this.SetEnabled<HighlightingRenderer>((effects & PostProcessingEnum.HIGHLIGHTING) != 0);
        this.SetEnabled<StencilSystemRenderer>((effects & PostProcessingEnum.STENCIL) != 0);
        this.SetEnabled<PostProcessingBehaviour>((effects & PostProcessingEnum.EFFECT_STACK) != 0);
        // A disabled component gets no OnRenderImage calls, which removes the blit pass.
        enabled = (effects & PostProcessingEnum.POSTFX) != 0;
    }
    private void PostProcessingEffect_OnTogglePostFX(bool value)
    {
        enabled = value;
        this.SetEnabled<StencilSystemRenderer>(value);
        this.SetEnabled<PostProcessingBehaviour>(value);
    }

    void SetEnabled<T>(bool enabled) where T : MonoBehaviour
    {
        T t = GetComponent<T>();
		if (t != null)
		{
			t.enabled = enabled;
		}
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The material is cloned once, on first render.
        if (shaderMat != null && mat == null)
            mat = Instantiate(shaderMat);

        if (!effectOn || mat == null)
		{
			Graphics.Blit(source, destination);
			return;
		}

        if (doBlitting)
        {
            // Copying from shaderMat each frame carries edits to the shared material over to the
            // clone.
            mat.CopyPropertiesFromMaterial(shaderMat);
            Graphics.Blit(source, destination, mat);
        }
        else
            Graphics.Blit(source, destination);

    }
}
