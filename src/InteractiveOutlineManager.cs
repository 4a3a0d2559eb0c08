/*
 * OutlineGroup animates one shared outline width, colour and fill for a list of ObjectOutliners,
 * using OutlineSettings curves. A timer is reset on show, hide and pop transitions, and each
 * Update eases the values toward the curve targets and writes the colour to every outliner.
 * InteractiveOutlineGroup binds a group to an InteractiveObject and a controller.
 * InteractiveOutlineManager, a singleton, updates its active and fading groups each frame. It uses
 * the largest width and fill among them to set a global shader float and the blur of one
 * highlighting renderer. Fading groups are dropped once finished.
 */
using System.Collections;
using System.Collections.Generic;
using HighlightingSystem;
using UnityEngine;

public class OutlineGroup {
    public OutlineSettings settings { get; private set; }
    public List<ObjectOutliner> outliners { get; private set; }
    public float outlineValue { get; private set; }
    public Color outlineColour { get; private set; }
    public float outlineFillValue { get; private set; }

    public HighlightingRenderer camera { get; private set; }
    /// <summary>
    /// timer counts seconds since the last state change; showPop overrides the on/off curves with
    /// the activate curves.
    /// </summary>
    bool isON;
    bool showPop;
    float timer;

    public OutlineGroup(OutlineSettings settings, params ObjectOutliner[] outliners) {
        this.settings = settings;
        this.outliners = new List<ObjectOutliner>(outliners);
        isON = true;
        showPop = false;
        timer = 0;
        outlineValue = 0;
        outlineColour = Color.clear;
    }
    /// <summary>
    /// Each parent contributes only the first ObjectOutliner found by GetComponentInChildren. Null
    /// parents, and parents with no outliner, add nothing.
    /// </summary>
    public OutlineGroup(OutlineSettings settings, params Component[] outlinerParents) : this(settings, new ObjectOutliner[0]) {
        foreach(var obj in outlinerParents) {
            AddOutlinesToList(outliners, obj);
        }
    }

    public bool IsOn() {
        return isON;
    }
    public bool IsPressed() {
        // This is true only during a pop and only until the activate curve's duration has elapsed.
        return showPop && timer < settings.activate.Duration();
    }
    public float GetTimeInCurrentState() {
        return timer;
    }
    public bool IsFinished() {
        // The extra lerpTime after the turn-off curve ends gives the eased values time to reach
        // their targets.
        return !isON && timer > settings.turnOff.Duration() + settings.lerpTime;
    }
    public bool ClearIfFinished() {
        if (IsFinished()) {
            ClearOutline();
            return true;
        }
        return false;
    }
    public override string ToString() {
        return string.Format("OutlineGroup:{0}", outliners.PrintList(x => x.name, ", ", "[", "]"));
    }

    protected void AddOutlinesToList(List<ObjectOutliner> list, Component component) {
        if (component != null) {
            var outliner = component.GetComponentInChildren<ObjectOutliner>();
            if (outliner != null) {
                list.Add(outliner);
            }
        }
    }
    /// <summary>
    /// This is true when the two groups share at least one outliner.
    /// </summary>
    public bool Matches(OutlineGroup other) {
        foreach(var outliner in outliners) {
            if (other.Matches(outliner)) {
                return true;
            }
        }
        return false;
    }
    public bool Matches(Component gameObject) {
        // Only the first ObjectOutliner under the component is compared.
        return gameObject != null && Matches(gameObject.GetComponentInChildren<ObjectOutliner>());
    }
    public bool Matches(ObjectOutliner outliner) {
        return outliner != null && outliners.Contains(outliner);
    }

    public void ClearOutline() {
        isON = false;
        // The timer jumps one second past the turn-off curve's end, and every outliner's colour is
        // blanked at once. The eased width, colour and fill fields are left unchanged.
        timer = settings.turnOff.Duration() + 1;
        for(int i = 0; i < outliners.Count; i++) {
            outliners[i].outlineColor = Color.clear;
        }
    }
    public void Show() {
        // The timer restarts only on an off-to-on change, so repeated Show calls do not replay the
        // turn-on curve.
        if (!isON) {
            isON = true;
            timer = 0;
        }
    }
    public void Hide() {
        if (isON) {
            isON = false;
            timer = 0;
            // If the eased width is already below 0.01, there is nothing to fade, so the outline
            // is cleared immediately.
            if (outlineValue < 0.01f) {
                ClearOutline();
            }
        }
    }

    public void Pop() {
        showPop = true;
        timer = 0;
    }
    public void EndPop() {
        if (showPop) {
            showPop = false;
            // If the group is still on, the timer resumes at the end of the turn-on curve, so the
            // outline stays fully on. If it is off, the turn-off curve starts from zero.
            timer = isON ? settings.turnOn.Duration() : 0;
        }
    }

    public void Update(float deltaTime) {
        timer += deltaTime;

        float v;
        Color c;
        float f;
        if (showPop) {
            // The activate curves are sampled at the raw timer, but the colour gradient uses the
            // timer divided by d. For example, with d 0.5 and timer 0.25, the gradient is sampled
            // at 0.5.
            float d = settings.activate.Duration();
            
            v = settings.activate.Evaluate(timer);
            c = settings.activateColour.Evaluate(timer / d);
            f = settings.fillActivate.Evaluate(timer);
        } else {

            v = settings.GetValue(isON, timer);
            c = settings.GetColor(isON, timer);
            f = settings.GetFillValue(isON, timer);
        }

        // All three values ease toward their targets over lerpTime, which smooths jumps when a pop
        // starts or ends.
        outlineValue = MathUtils.LerpInSeconds(outlineValue, v, settings.lerpTime, deltaTime);
        outlineColour = MathUtils.LerpInSeconds(outlineColour, c, settings.lerpTime, deltaTime);
        outlineFillValue = MathUtils.LerpInSeconds(outlineFillValue, f, settings.lerpTime, deltaTime);

        // Only the colour is pushed to the outliners; the manager reads width and fill from the
        // properties.
        for (int i = 0; i < outliners.Count; i++) {
            outliners[i].outlineColor = outlineColour;
        }
    }
}
public class InteractiveOutlineGroup : OutlineGroup {
    public InteractiveObject interactable { get; private set; }
    public StageTimeObjectController controller { get; private set; }
    /// <summary>
    /// The interactable and controller are also passed as outliner parents, so their child
    /// outliners join the group.
    /// </summary>
    public InteractiveOutlineGroup(OutlineSettings settings, InteractiveObject interactable, StageTimeObjectController controller) : base(settings, interactable, controller) {
        this.interactable = interactable;
        this.controller = controller;
    }
    public InteractiveOutlineGroup(OutlineSettings settings, InteractiveObject interactable, StageTimeObjectController controller, params ObjectOutliner[] outliners) : this(settings, interactable, controller) {
        this.outliners.AddRange(outliners);
    }
    public InteractiveOutlineGroup(OutlineSettings settings, InteractiveObject interactable, StageTimeObjectController controller, params Component[] outlinerParents) : this(settings, interactable, controller) {
        foreach(var obj in outlinerParents) {
            AddOutlinesToList(outliners, obj);
        }
    }

    public bool Activate() {
        // Interact is not called while the object is already interacting; otherwise its result is
        // returned.
        return !interactable.isInteracting && interactable.Interact(controller);
    }
    public void Finish() {
        // Ending the pop first makes Hide fade from the normal on/off curves.
        EndPop();
        Hide();
    }
}

[ExecuteInEditMode]
public class InteractiveOutlineManager : SingletonMonoBehaviour<InteractiveOutlineManager> {
    public OutlineSettings outlineSettings;
    public HighlightingRenderer highlightCamera;
    public HighlightingPreset outlineRendererSettings = new HighlightingPreset() { downsampleFactor = 1, blurDirections = BlurDirections.All };

    /// <summary>
    /// Groups in activeGroups are visible or popping; fadeGroups hold hidden groups until
    /// IsFinished, after which Update clears and drops them.
    /// </summary>
    private List<OutlineGroup> activeGroups = new List<OutlineGroup>();
    private List<OutlineGroup> fadeGroups = new List<OutlineGroup>();

    private int _CutAlpha;

    public void Start() {
        if (highlightCamera == null && CameraMain.instance != null) {
            highlightCamera = CameraMain.instance.GetOrAddComponent<HighlightingRenderer>();
        }
        _CutAlpha = Shader.PropertyToID("_CutAlpha");
    }
    void Update() {
        // In edit mode, the preset is reapplied whenever the renderer has drifted from it.
        if (!Application.isPlaying) {
            CheckToUpdateCamera(highlightCamera);
        }

        float maxWidthValue = 0;
        float maxFill = 0;
        
        UpadateGroups(activeGroups, ref maxWidthValue, ref maxFill);
        UpadateGroups(fadeGroups, ref maxWidthValue, ref maxFill);

        // One global value serves all groups, so the strongest fill and width among them wins.
        Shader.SetGlobalFloat(_CutAlpha, maxFill);
        SetBlur(highlightCamera, maxWidthValue);

        // The removal runs after this frame's update, so each finished group is cleared before it
        // is dropped.
        fadeGroups.RemoveAll(x => x.ClearIfFinished());
    }
    private void UpadateGroups(IList<OutlineGroup> groups, ref float maxWidthValue, ref float maxFill) {
        for (int i = 0; i < groups.Count; i++) {
            groups[i].Update(Time.deltaTime);
            maxWidthValue = Mathf.Max(maxWidthValue, groups[i].outlineValue);
            maxFill = Mathf.Max(maxFill, groups[i].outlineFillValue);
        }
    }
    private void CheckToUpdateCamera(HighlightingRenderer cam) {
        if (cam != null && !cam.MatchesPreset(outlineRendererSettings)) {
            cam.ApplyPreset(outlineRendererSettings);
        }
    }
    private void SetBlur(HighlightingRenderer cam, float spread) {
        if (cam != null) {
            spread *= CameraMain.activeResolution.highlightMultiplier;
            cam.blurDirections = CameraMain.activeResolution.blurDirection;
            cam.downsampleFactor = CameraMain.activeResolution.hDownsample;
            // The spread is scaled by 4 / downsampleFactor. A factor of 1 gives ×4, 2 gives ×2,
            // and 4 gives ×1.
            cam.blurSpread = spread * outlineSettings.spread * (4 / cam.downsampleFactor);
            cam.blurMinSpread = spread * outlineSettings.minSpread * (4 / cam.downsampleFactor);
            // The renderer is turned off when highlighting is disabled or the spread is
            // negligible.
            cam.enabled = PostProcessingEffect.HighlightingEnabled && cam.blurSpread > 0.001f;
        }
    }
    public void FlashObjects(OutlineSettings settings, params ObjectOutliner[] components) {
        if (settings == null) {
            settings = outlineSettings;
        }
        // A null settings argument falls back to the manager's outlineSettings. The group is added
        // and popped, and the coroutine removes it as soon as IsPressed turns false, clearing it
        // without a fade.
        var flashGroup = new OutlineGroup(settings, components);
        AddOutlineGroup(flashGroup);
        flashGroup.Pop();

        StartCoroutine(WaitForPopToFinish(flashGroup));
    }
    private IEnumerator WaitForPopToFinish(OutlineGroup flashGroup) {
        while(flashGroup.IsPressed()) {
            yield return null;
        }
        RemoveOutlineGroup(flashGroup);
    }

    public void AddOutlineGroup(OutlineGroup newGroup) {
        activeGroups.Add(newGroup);
    }
    public void FadeOutAndRemoveOutlineGroup(OutlineGroup dedGroup) {
        // If the group was not in the active list, it is cleared at once rather than faded.
        if (activeGroups.Remove(dedGroup)) {
            dedGroup.Hide();
            fadeGroups.Add(dedGroup);
        } else {
            dedGroup.ClearOutline();
        }
    }
    public void RemoveOutlineGroup(OutlineGroup dedGroup) {
        dedGroup.ClearOutline();
        activeGroups.Remove(dedGroup);
    }

    public InteractiveOutlineGroup CreateInteractiveOutline(InteractiveObject interactable, StageTimeObjectController controller, params Component[] parents) {
        var resultGroup = new InteractiveOutlineGroup(outlineSettings, interactable, controller, parents);
        AddOutlineGroup(resultGroup);
        return resultGroup;
    }
}
