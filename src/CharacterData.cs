using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Animation lookups are linear scans over small serialized arrays. An identifier that appears
/// twice resolves to its first entry.
/// </summary>
public class CharacterData : ScriptableObject {
    [Serializable]
    public class AnimatorControllerReference : ObjectGUIDReference {
    }
    /// <summary>
    /// Reference to the SplineObjectData that dictates the movement speeds of the movement animations for a character.
    /// </summary>
    public SplineObjectData heroData;
    /// <summary>
    /// Whether this character controller uses blend trees to determine certain animation states.
    /// </summary>
    public bool usesBlendTrees;
    /// <summary>
    /// IDs to access the master and sub blend tree animations.
    /// </summary>
    public BlendTreeOption[] blendIDs;
    /// <summary>
    /// The alternative lantern animations to play if the lantern state is temporarily overriden.
    /// </summary>
    public AlternateAnimData[] lanternAltAnims;
    /// <summary>
    /// The in and out animation pairings to handle non-losses when an animation interrupts another.
    /// </summary>
    public AnimationInOutPairing[] inOutPairings;
    /// <summary>
    /// The character prefab that is to be instantiated into the scene. AKA: The character's physical body.
    /// </summary>
    public GameObject prefab;
    /// <summary>
    /// The default material of the character.
    /// </summary>
    public Material defaultMaterial;
    /// <summary>
    /// Reference to the Animator controller that the character should have. Is set to this because animator controllers cannot be serialized natively.
    /// </summary>
    public AnimatorControllerReference templateAnimator;
    /// <summary>
    /// Data used for the 'ghost' effect.
    /// </summary>
    public GhostData ghostData;
    /// <summary>
    /// The default animation this character should have on boot. By ID.
    /// </summary>
    [SerializeField, HideInInspector]
    public int defaultAnimationId;
    /// <summary>
    /// The animation data available against the character.
    /// </summary>
    [SerializeField, HideInInspector]
    private AnimationData[] fullBodyAnimationData;
    /// <summary>
    /// Curve mapping to access caches between animation identifiers and in/out blend curve points. (World Space -> Blend Space)
    /// </summary>
    public Dictionary<UniqueAnimCurveIdentifier, AnimationCurve> curveMapping = new Dictionary<UniqueAnimCurveIdentifier, AnimationCurve>(UniqueAnimCurveIdentifier.Comparer);
    /// <summary>
    /// Fetches the cached curved data for a given animation identifier and in/out to range between.
    /// </summary>
    /// <param name="animId">The ID of the animation to fetch the blend range of.</param>
    /// <param name="blendInNormalised">The start point of the curve determining at what normalised time an animation becomes no longer a spin-up/transition animation.</param>
    /// <param name="blendOutNormalised">The end point of the curve determining at what normalised time an animation becomes a spin-down/transition animation.</param>
    /// <returns>An AnimationCurve representing the root-space motion of the animation, blended between the given in/out normalised ranges.</returns>
    public AnimationCurve GetCachedCurveData(int animId, float blendInNormalised, float blendOutNormalised) {
        // Find the player's character data.
        AnimationData anim = GetAnimation(animId);

        // Create our cache index.
        UniqueAnimCurveIdentifier key = new UniqueAnimCurveIdentifier(animId, blendInNormalised, blendOutNormalised);

        // If our cache doesn't yet exist, make it.
        if (!curveMapping.ContainsKey(key)) {
            // Cache our curve between in and out normalised points on the animation.
            AnimationCurve curve = AnimationCurveUtils.GetAsNormalizedCurve(AnimationCurveUtils.GetSubCurve(anim.rootMotionCurve, blendInNormalised, blendOutNormalised));
            // A cache entry is keyed by the animation and both normalised bounds. Later calls
            // whose bounds differ by less than 0.00001 reuse this curve through the approximate
            // comparer.
            curveMapping.Add(key, curve);
        }

        // Return the previously calculated value for this instance of UniqueAnimCurveIdentifier.
        return curveMapping[key];
    }
    /// <summary>
    /// Converts the given master hash to a sub blend tree ID if possible.
    /// </summary>
    /// <param name="id">The master hash value to convert from.</param>
    /// <param name="isCarrying">Does the player have a lantern?</param>
    /// <returns>The sub blend tree ID or the given master hash value.</returns>
    public int Convert(int id, bool isCarrying) {
        // When blend trees are unset or the hash has no entry, the caller gets the hash back
        // unchanged. That lets plain state hashes pass straight through.
        if (blendIDs != null) {
            for (int i = 0; i < blendIDs.Length; i++) {
                if (blendIDs[i].masterHash == id) {
                    return isCarrying ? blendIDs[i].lanternVariant : blendIDs[i].nonLanternVariant;
                }
            }
        }

        return id;
    }
    /// <summary>
    /// Converts the given animation hash to its inverse if it's one of the lanter animations.
    /// </summary>
    /// <param name="id">The animation ID to convert to it's lantern/non-lantern variant.</param>
    /// <param name="isCarrying">Does the player have a lantern?</param>
    /// <returns>The ID of the lantern-hash animation if carrying, and vice-versa.</returns>
    public int GetAlternateLanternAnim(int id, bool isCarrying) {
        // The table is searched in the direction of the target state: the non-lantern column when
        // carrying, the lantern column otherwise. A null lanternAltAnims array throws here, unlike
        // blendIDs and inOutPairings.
        if (isCarrying) {
            // Transfer non-lantern to lantern.
            for (int i = 0; i < lanternAltAnims.Length; i++) {
                if (lanternAltAnims[i].noneAnim == id) {
                    return lanternAltAnims[i].lanternAnim;
                }
            }
        } else {
            // Transfer lantern to non-lantern.
            for (int i = 0; i < lanternAltAnims.Length; i++) {
                if (lanternAltAnims[i].lanternAnim == id) {
                    return lanternAltAnims[i].noneAnim;
                }
            }
        }

        // Otherwise, if not found - noanim.
        return 0;
    }
    /// <summary>
    /// Finds an AnimationInOutPairing than contains the given animation id.
    /// </summary>
    /// <param name="id">The ID of the animation to search for.</param>
    /// <returns>An AnimationInOutPairing object containing the animation id given.</returns>
    public AnimationInOutPairing GetInOutPairing(int id) {
        if (inOutPairings != null) {
            for (int i = 0; i < inOutPairings.Length; i++) {
                // A pairing matches on any of its three members, so the first pairing that
                // mentions the id in any role is returned.
                if (inOutPairings[i].anim == id || inOutPairings[i].inAnim == id || inOutPairings[i].outAnim == id) {
                    return inOutPairings[i];
                }
            }
        }

        // Null means the animation has no in/out transition pairing.
        return null;
    }
    /// <summary>
    /// The material/s used for the character's ghost.
    /// </summary>
    public Material[] ghostMaterials {
        // ghostData is a struct, so this never fails on ghostData itself, but the array may be
        // unset.
        get { return ghostData.ghostMaterials; }
    }
    /// <summary>
    /// Read access to the animation data available against the character.
    /// </summary>
    public IList<AnimationData> FullBodyAnimationData {
        get { return fullBodyAnimationData; }
    }
    /// <summary>
    /// Is there animation data for the given animation identifier?
    /// </summary>
    /// <param name="animationIdentifier">The animation identifier to search for.</param>
    /// <returns>True if the animation exists against this character.</returns>
    public bool HasAnimationData(int animationIdentifier) {
        foreach (AnimationData anim in fullBodyAnimationData) {
            if (animationIdentifier == anim.identifier) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Does the given animation use its root motion curve?
    /// </summary>
    /// <param name="animationIdentifier">The animation identifier to search for.</param>
    /// <returns>The animation's root motion flag, or false if not found.</returns>
    public bool AnimationUsesRootMotion(int animationIdentifier) {
        foreach (AnimationData anim in fullBodyAnimationData) {
            if (animationIdentifier == anim.identifier) {
                return anim.useRootMotionCurve;
            }
        }
        return false;
    }
    /// <summary>
    /// Finds the movement animation whose speed is closest to the given movement speed.
    /// </summary>
    /// <param name="movementSpeed">The movement speed to match.</param>
    /// <returns>The identifier of the best matching movement animation.</returns>
    public int MapMovementSpeedToAnimationIdentifier(float movementSpeed) {
        int bestIndex = 0;
        float bestDifference = float.MaxValue;
        // Picks the nearest configured speed, and the earlier index wins a tie. With speeds {1, 3}
        // and an input of 2, both differences are 1, so index 0 is used. An empty speed array
        // yields index 0.
        for (int i = 0; i < heroData.movementSpeedValues.Length; i++) {
            float difference = Mathf.Abs(heroData.movementSpeedValues[i] - movementSpeed);
            if (difference < bestDifference) {
                bestDifference = difference;
                bestIndex = i;
            }
        }
        // The argument is an int, so this calls the index overload rather than recursing.
        return MapMovementSpeedToAnimationIdentifier(bestIndex);
    }
    /// <summary>
    /// Finds the animation registered against the given movement speed index.
    /// </summary>
    /// <param name="movementSpeedIndex">The index within the movement speed values.</param>
    /// <returns>The identifier of the animation, or the default animation if none matches.</returns>
    public int MapMovementSpeedToAnimationIdentifier(int movementSpeedIndex) {
        foreach (AnimationData anim in fullBodyAnimationData) {
            if (anim.movementSpeedIndex == movementSpeedIndex) {
                return anim.identifier;
            }
        }
        // If no animation is registered at that speed index, the default animation is used
        // instead.
        return defaultAnimationId;
    }
    /// <summary>
    /// The movement speed of the given animation.
    /// </summary>
    public float GetAnimatedMovementSpeed(int animationIdentifier) {
        return GetAnimation(animationIdentifier).movementSpeed;
    }
    /// <summary>
    /// The clip length in seconds of the given animation.
    /// </summary>
    public float GetAnimationLength(int animationIdentifier) {
        return GetAnimation(animationIdentifier).clipLength;
    }
    /// <summary>
    /// The local action offset of the given animation.
    /// </summary>
    public Vector3 GetActionOffset(int animationIdentifier) {
        return GetAnimation(animationIdentifier).actionOffset;
    }
    /// <summary>
    /// What the given animation does.
    /// </summary>
    public CharacterAnimationType GetAnimationType(int animationIdentifier) {
        return GetAnimation(animationIdentifier).type;
    }
    /// <summary>
    /// Fetches the animation data for the given animation identifier.
    /// </summary>
    /// <param name="animationIdentifier">The animation identifier to search for.</param>
    /// <returns>The animation data, or an empty AnimationData if not found.</returns>
    public AnimationData GetAnimation(int animationIdentifier) {
        foreach (AnimationData anim in fullBodyAnimationData) {
            if (animationIdentifier == anim.identifier) {
                return anim;
            }
        }
        // A missing id returns a zeroed struct: identifier 0, clipLength 0 and a null curve.
        // movementSpeed on it then divides 0 by 0 and gives NaN.
        return default(AnimationData);
    }
    /// <summary>
    /// Contains an AnimationInOutPairing containing both a character animation and an in/out animation to it.
    /// </summary>
    [Serializable]
    public class AnimationInOutPairing {
        /// <summary>
        /// The main animation to transition in or out with.
        /// </summary>
        public int anim;
        /// <summary>
        /// The animation to transition into the main animation.
        /// </summary>
        public int inAnim;
        /// <summary>
        /// The animation to transition out from the main animation.
        /// </summary>
        public int outAnim;
    }
    /// <summary>
    /// A unique identifier for an animation in relation the in and out clip range in normalised time.
    /// </summary>
    public struct UniqueAnimCurveIdentifier {
        public int animationId;
        public float blendInNormalised;
        public float blendOutNormalised;

        public UniqueAnimCurveIdentifier(int animId, float blendInNormalised, float blendOutNormalised) {
            this.animationId = animId;
            this.blendInNormalised = blendInNormalised;
            this.blendOutNormalised = blendOutNormalised;
        }

        public override int GetHashCode() {
            // The float hash ignores the tolerance that Equals uses. Two keys within 0.00001 that
            // hash differently land in different buckets, so reuse only happens when the floats
            // hash alike.
            int hash = ((animationId + this.blendInNormalised.GetHashCode()) * 31);
            return hash + this.blendOutNormalised.GetHashCode();
        }

        public override bool Equals(object obj) {
            if (!(obj is UniqueAnimCurveIdentifier)) {
                return false;
            } else {
                UniqueAnimCurveIdentifier other = (UniqueAnimCurveIdentifier)obj;
                return (other.animationId == this.animationId)
                    && MathUtils.Almost(other.blendInNormalised, blendInNormalised, 0.00001f)
                    && MathUtils.Almost(other.blendOutNormalised, blendOutNormalised, 0.00001f);
            }
        }

        /// <summary>
        /// Pass this comparer to collections keyed by UniqueAnimCurveIdentifier so equality uses
        /// the tolerance.
        /// </summary>
        public static readonly IEqualityComparer<UniqueAnimCurveIdentifier> Comparer = new AnimIdComparer();

        public class AnimIdComparer : IEqualityComparer<UniqueAnimCurveIdentifier>, IComparer<UniqueAnimCurveIdentifier> {
            public bool Equals(UniqueAnimCurveIdentifier x, UniqueAnimCurveIdentifier y) {
                return (x.animationId == y.animationId) 
                    && MathUtils.Almost(x.blendInNormalised, y.blendInNormalised, 0.00001f) 
                    && MathUtils.Almost(x.blendOutNormalised, y.blendOutNormalised, 0.00001f);
            }

            public int GetHashCode(UniqueAnimCurveIdentifier obj) {
                return obj.GetHashCode();
            }

            public int Compare(UniqueAnimCurveIdentifier x, UniqueAnimCurveIdentifier y) {
                if (x.animationId == y.animationId)
                {
                    if(MathUtils.Almost(x.blendInNormalised, y.blendInNormalised, 0.00001f))
                    {
                        return x.blendOutNormalised.CompareTo(y.blendOutNormalised);
                    }

                    return x.blendInNormalised.CompareTo(y.blendInNormalised);
                }

                // Subtraction can overflow for identifiers of opposite sign and large magnitude,
                // which flips the ordering result.
                return x.animationId - y.animationId;
            }
        }
    }
    /// <summary>
    /// Defines an animation event type.
    /// </summary>
    public enum AnimationEventType {
        Interact, FootstepLeft, FootstepRight, PlayAudio, Jump, Land,
        LadderFootLeft, LadderFootRight, LadderHandLeft, LadderHandRight, Unknown
    }
    /// <summary>
    /// Data for an animation event.
    /// </summary>
    [Serializable]
    public class AnimationEvents {
        /// <summary>
        /// Keyframes on which events should be sent.
        /// </summary>
        public float[] keys;
        /// <summary>
        /// Animation event type for each keyframe.
        /// </summary>
        public AnimationEventType[] eventType;

        public float Get(AnimationEventType type, float defaultValue = 0f) {
            // keys and eventType are parallel arrays and must be the same length. The first key of
            // the requested type is returned.
            for (int i = 0; i < eventType.Length; i++) {
                if (type == eventType[i]) {
                    return keys[i];
                }
            }
            return defaultValue;
        }
    }
    /// <summary>
    /// An animation clip for a character.
    /// </summary>
    [Serializable]
    public struct AnimationData {
        /// <summary>
        /// Identifier for the animation.
        /// </summary>
        public string name;
        /// <summary>
        /// The hash of the animation.
        /// </summary>
        public int identifier;
        /// <summary>
        /// What this animation does.
        /// </summary>
        public CharacterAnimationType type;
        /// <summary>
        /// The animations index within the array of movement animations (if any), -1 of not found.
        /// </summary>
        public int movementSpeedIndex;
        /// <summary>
        /// Root space distance travelled in forwards axis.
        /// </summary>
        public float movementDistance;
        /// <summary>
        /// Local offset for the action. (E.g. should the character start moving towards it before or after they begin the action animation.)
        /// </summary>
        public Vector3 actionOffset;
        /// <summary>
        /// How much does the blend shape affect real time motion?
        /// </summary>
        public float realtimeBlend;
        /// <summary>
        /// Clip length in seconds.
        /// </summary>
        public float clipLength;
        /// <summary>
        /// Speed value convenience property.
        /// </summary>
        public float movementSpeed { get { return (movementDistance / clipLength); } }
        /// <summary>
        /// Interact animation event time, if any - otherwise 0.
        /// </summary>
        public float interactTime { get { return animationEvents.Get(AnimationEventType.Interact); } }
        /// <summary>
        /// Rotation upon animation twist
        /// </summary>
        public float rotationOffset;
        /// <summary>
        /// Is movement over the course of this animation independant of the position?
        /// </summary>
        public bool positionIndependant;
        /// <summary>
        /// Describes whether an animation will be played realtime (false), looped realtime (true), or (not inversed) otherwise handled as a state machine action (like use lantern).
        /// </summary>
        public bool isRealtimePlayable;
        /// <summary>
        /// Use the root motion curve instead of the const movement speed value of this animation.
        /// </summary>
        public bool useRootMotionCurve;
        /// <summary>
        /// Use this animation curve for root motion curve.
        /// </summary>
        public AnimationCurve rootMotionCurve;
        /// <summary>
        /// Animation events, if any.
        /// </summary>
        public AnimationEvents animationEvents;

        /// <summary>
        /// Does this animation have any events?
        /// </summary>
        /// <returns>If there are any animation events in this AnimationData.</returns>
        public bool HasEvents() {
            return (animationEvents != null && animationEvents.keys != null && animationEvents.keys.Length > 0);
        }

        public override string ToString() {
            return string.Format("[Anim:{0}|{1}]", name, identifier);
        }
    }

    /// <summary>
    /// An instance containing a lantern animation-non_lantern animation data.
    /// </summary>
    [Serializable]
    public struct AlternateAnimData {
        /// <summary>
        /// Lantern animation.
        /// </summary>
        public int lanternAnim;
        /// <summary>
        /// Non-lantern animation.
        /// </summary>
        public int noneAnim;
    }
    /// <summary>
    /// Contains a blend tree owner's ID and it's possible sub-blend tree ID result.
    /// </summary>
    [Serializable]
    public struct BlendTreeOption {
        /// <summary>
        /// The primary blend tree's master hash ID.
        /// </summary>
        public int masterHash;
        /// <summary>
        /// The sub blend tree ID that should be initialised if the player has a lantern.
        /// </summary>
        public int lanternVariant;
        /// <summary>
        /// The sub blend tree ID that should be initialised if the player does not have a lantern.
        /// </summary>
        public int nonLanternVariant;
    }
    /// <summary>
    /// Define all of the ghost/representing effects for the character.
    /// </summary>
    [Serializable]
    public struct GhostData {
        /// <summary>
        /// The material/s of a ghost.
        /// </summary>
        public Material[] ghostMaterials;
        /// <summary>
        /// Interaction effects for the character representing their ghost self.
        /// </summary>
        public GameObject interactionGhostEffects, timeBlockGhostEffects;
    }
}
