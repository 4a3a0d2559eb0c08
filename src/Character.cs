/*
 * Keeps a static registry with one Character per identifier, so other code can reach a character's
 * data, animator, spline object and lantern holder through Get. Awake writes each instance into
 * its slot and OnDestroy clears it, except for Jumper, which Awake never stores. Outside play
 * mode, Get searches the scene again for two identifiers when their cached entry is empty or
 * stale. The owning stage controller is found lazily from the parents and cached.
 */
using UnityEngine;

[RequireComponent(typeof(SplineObject))]
public class Character : MonoBehaviour, IPlayModeBehaviour
{
    /// <summary>
    /// Sets the size of the registry array. Each identifier is cast to int to index it, so an
    /// identifier whose value is 3 or more throws on lookup.
    /// </summary>
    public const int CharacterIdentifierCount = 3;

    public CharacterIdentifier identifier;
    public CharacterData data;

    [DefaultSelfAttribute(PropertyFlags.DISABLED)]
    public CharacterAnimator characterAnimator;
    [DefaultSelfAttribute(PropertyFlags.DISABLED)]
    public SplineObject splineObject;
    [DefaultSelfAttribute(PropertyFlags.DISABLED)]
    public LanternHolder lanternHolder;

    /// <summary>
    /// Shared by all instances. Awake writes a slot and OnDestroy clears it, and only when the slot
    /// still holds that same instance.
    /// </summary>
    public static readonly Character[] characters = new Character[CharacterIdentifierCount];

    [DefaultBestChild]
    public CharacterLookAhead lookAtController;
    [DefaultBestChild]
    public CameraTargetWeight primaryCameraTarget;
    public Transform lookAtTarget;

    [System.NonSerialized]
    private StageTimeObjectController _controller;
    public StageTimeObjectController controller
    {
        get
        {
            // Unity's overloaded null check is also true once the cached component is destroyed,
            // so a fresh parent search runs then.
            if (_controller == null)
            {
                _controller = GetComponentInParent<StageTimeObjectController>();
            }
            return _controller;
        }
    }

    public bool IsCarryingLantern()
    {
        // A missing holder counts as not carrying, instead of throwing.
        return lanternHolder != null && lanternHolder.HasLantern();
    }

    static Character FindCharacterInScene(CharacterIdentifier identifier)
    {
        // Takes the first match in the order Unity returns, so with duplicate identifiers the one
        // chosen is not fixed.
        Character[] allCharacters = GameObject.FindObjectsOfType<Character>();

        foreach(Character character in allCharacters)
        {
            if(character.identifier == identifier)
            {
                return character;
            }
        }

        return null;
    }

    /// <summary>
    /// In play mode this returns the slot as it stands, which is null if no instance of that
    /// identifier has run Awake or if it was destroyed.
    /// </summary>
    public static Character Get(CharacterIdentifier identifier)
    {
        if (!Application.isPlaying)
        {
            // In the editor always grab the up-to-date references for characters we have in the scene
            // this is a work-around, as we don't get the best view of when characters deactivate and re-activate
            // across stages
            if(identifier == default(CharacterIdentifier) || identifier == CharacterIdentifier.Frendt)
            {
                // The scene search runs only when the cached reference is missing, not on every
                // call.
                if (characters[(int)identifier] == null || characters[(int)identifier].gameObject == null)
                {
                    characters[(int)identifier] = FindCharacterInScene(identifier);
                }
            }
        }

        return characters[(int)identifier];
    }

    private void Awake()
    {
        // Falls back to the animator on the same object when none is assigned.
        if(characterAnimator == null)
        {
            characterAnimator = GetComponent<CharacterAnimator>();
        }

        // We don't track jumper statically, because jumper has a dynamic stage object that will frequetly delete and recreate jumper
        if (identifier != CharacterIdentifier.Jumper)
        {
            characters[(int)identifier] = this;
        }
    }

    public void PlayMode_Initialise()
    {
    }

    public void PlayMode_Link()
    {

    }

    public void PlayMode_Update()
    {

    }

    protected virtual void OnDestroy()
    {
        if (identifier != CharacterIdentifier.Jumper)
        {
            // Skips clearing when another instance owns the slot, so destroying a duplicate leaves
            // the registered character in place.
            if(characters[(int)identifier] == this)
            {
                characters[(int)identifier] = null;
            }
        }
    }
}
