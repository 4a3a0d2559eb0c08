/*
 * Plays footstep, jump and land sounds that depend on the surface, plus ladder sounds, at the
 * character's limbs. Each surface sound casts a ray down through a foot against walkable geometry
 * and reads the hit collider's shared physic material. It then asks AudioManager.instance for the
 * mapping and plays that mapping's group at the foot. Limb transforms come from the inspector
 * unless a FullBodyBipedIK on the same object supplies them in Start.
 */
using DarkTonic.MasterAudio;
using RootMotion.FinalIK;

using UnityEngine;

public class FootstepPlayer : MonoBehaviour
{
    public Transform					leftFoot;
	public Transform					rightFoot;
    public Transform                    leftHand;
    public Transform                    rightHand;

    public float                        verticalOffset      = 1.0f;
    public float                        maxDistance         = 1.0f;

	[System.NonSerialized]
	private int                         layerMask;

    // Use this for initialization
	void Start()
    {
        // Until Start runs the mask is 0, which makes every raycast miss.
        layerMask   = LayerMask.GetMask("Walkable Geometry");

		// When a FullBodyBipedIK component is present, its limb references replace any transforms
		// assigned in the inspector.
		var fbbIK = GetComponent<FullBodyBipedIK>();
		if (fbbIK != null)
		{
			leftFoot = fbbIK.references.leftFoot;
			rightFoot = fbbIK.references.rightFoot;
            leftHand = fbbIK.references.leftHand;
            rightHand = fbbIK.references.rightHand;
		}
    }
    
	public void PlayFootstep(bool isLeft, float delta)
	{
        Transform footTransform     = isLeft ? leftFoot : rightFoot;
        
		PhysicMaterial	physicMaterial = null;

		RaycastHit hit;
		// The ray starts verticalOffset above the foot and is verticalOffset + maxDistance long,
		// so with both set to 1 it runs from 1 above the foot to 1 below it.
		bool isHit							=
			Physics.Raycast(
				footTransform.position + (Vector3.up * verticalOffset),
				Vector3.down,
				out hit,
				maxDistance + verticalOffset,
                layerMask
			);

		// A miss, or a collider without a shared material, leaves physicMaterial null, which
		// selects the default mapping.
		if(isHit && hit.collider != null)
		{
			physicMaterial				= hit.collider.sharedMaterial;
		}

		// AudioManager needs a matching or null-material entry here, or mapping is null when its
		// field is read.
		FootstepPhysicsSoundMapping mapping	= AudioManager.instance.GetFootstepPhysicsSoundMapping(physicMaterial);
    
		string s_forwardsFootstep			= mapping.forwardsFootstep;
            
        MasterAudio.PlaySound3DAtTransformAndForget(s_forwardsFootstep, footTransform);
    }

	/// <summary>
	/// Always samples the left foot for both the surface and the sound position, and PlayLand does
	/// the same using the land group.
	/// </summary>
	public void PlayJump(float delta)
	{
        Transform footTransform     = leftFoot;
        
		PhysicMaterial	physicMaterial = null;

		RaycastHit hit;
		bool isHit							=
			Physics.Raycast(
				footTransform.position + (Vector3.up * verticalOffset),
				Vector3.down,
				out hit,
				maxDistance + verticalOffset,
                layerMask
			);

		if(isHit && hit.collider != null)
		{
			physicMaterial				= hit.collider.sharedMaterial;
		}

		JumpPhysicsSoundMapping mapping	= AudioManager.instance.GetJumpPhysicsSoundMapping(physicMaterial);
    
		string jumpSound			        = mapping.jump;
            
        MasterAudio.PlaySound3DAtTransformAndForget(jumpSound, footTransform);
    }

    public void PlayLand(float delta)
	{
        Transform footTransform     = leftFoot;
        
		PhysicMaterial	physicMaterial = null;

		RaycastHit hit;
		bool isHit							=
			Physics.Raycast(
				footTransform.position + (Vector3.up * verticalOffset),
				Vector3.down,
				out hit,
				maxDistance + verticalOffset,
                layerMask
			);

		if(isHit && hit.collider != null)
		{
			physicMaterial				= hit.collider.sharedMaterial;
		}

		JumpPhysicsSoundMapping mapping	= AudioManager.instance.GetJumpPhysicsSoundMapping(physicMaterial);
    
		string landSound			        = mapping.land;
            
        MasterAudio.PlaySound3DAtTransformAndForget(landSound, footTransform);
    }

    /// <summary>
    /// Picks the group name and limb from the event type. Any other event type, or a limb that is
    /// not assigned, makes the check below play nothing.
    /// </summary>
    public void PlayLadder(CharacterData.AnimationEventType ladderType, float delta)
	{
		string soundToPlay      = string.Empty;
        Transform targetTransform   = null;

        // Choose sound based on foot or hand type
        if(ladderType == CharacterData.AnimationEventType.LadderFootLeft)
        {
            targetTransform  = leftFoot;
            soundToPlay      = "Ladder_Foot";
        }
        else if(ladderType == CharacterData.AnimationEventType.LadderFootRight)
        {
            targetTransform  = rightFoot;
            soundToPlay      = "Ladder_Foot";
        }
        else if(ladderType == CharacterData.AnimationEventType.LadderHandLeft)
        {
            targetTransform  = leftHand;
            soundToPlay      = "Ladder_Hand";
        }
        else if(ladderType == CharacterData.AnimationEventType.LadderHandRight)
        {
            targetTransform = rightHand;
            soundToPlay      = "Ladder_Hand";
        }

        if(!string.IsNullOrEmpty(soundToPlay) && targetTransform != null)
            MasterAudio.PlaySound3DAtTransformAndForget(soundToPlay, targetTransform);
    }
}
