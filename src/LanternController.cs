using UnityEngine;

/// <summary>
/// Gameplay script representing the sequencing asset and behaviour for lanterns in game.
/// 
/// Use this script over individual buttons.
/// </summary>
public class LanternController : SingletonMonoBehaviour<LanternController> {
    [DefaultWithTag("Character")]
    public LanternHolder startsWithLantern;
    [DefaultBestChild]
    public Lantern lantern;
    public bool startsLit;

    protected override void Awake() {
        base.Awake();
        // Awake runs before Start, so the holder is assigned before any lighting happens.
        lantern.Initialise(startsWithLantern);
    }

    void Start() {
        if (startsLit) {
            // Lighting is deferred to Start so other objects' Awake has run first.
            lantern.Light(null);
        }
    }
}
