/*
 * Drives one garden marker on the level map, linking a GardenData asset to its selectable, its
 * animator and its parent memory cluster. Start works out whether the marker may be picked: it is
 * open when its garden is complete or the level before it, possibly in an earlier cluster, is
 * complete. It then pushes lock, discovery and remaining-level state into the animator. Selecting
 * a marker raises static events that every other marker hears, so they can mark whether their
 * cluster is the active one. lastSelected is shared by all markers and is cleared whenever any
 * marker wakes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class GardenRefUtils
{

    /// <summary>
    /// Unity's bool conversion makes a missing or destroyed marker give null instead of throwing.
    /// </summary>
    public static Selectable GetSelectable(this GardenReferenceObject gro)
    {
        return gro ? gro.selectable : null;
    }

}
public class GardenReferenceObject : InteractiveObject, IEditModeBehaviour
{

    public GardenData garden;

    public float arrivalTime => parentMemory.arrivalTime;

    [DefaultSelf(PropertyFlags.DISABLED)]
    public SelectableInteractiveObject selectable;

    [DefaultBestChild]
    public MapGameLevelAnimator gardenObject;
    public float splineOffsetForBoat;

    [ConstInEditor]
    public MemoryCluster parentMemory;

    [ShowToggleAsButton("Complete", "false", "isComplete")]
    [SerializeField] public bool _isComplete;
    /// <summary>
    /// Reads progress from the player data; setting false only updates the serialized field,
    /// because GardenData ignores false.
    /// </summary>
    public bool isComplete
    {
        get => garden.IsComplete ;
        set=> garden.IsComplete = _isComplete = value;
    }

    [DefaultSelf(PropertyFlags.DISABLED)]
    public MapLevelFogMaskController fogMask;

    public static event Action<GardenReferenceObject> OnBecameInteractable;
    public static event Action<GardenReferenceObject> OnBecameUninteractable;
    public static event Action<GardenReferenceObject> OnDiscoveredNewLevel;
    public static event Action<GardenReferenceObject> OnEnteredGarden;
    public static GardenReferenceObject lastSelected { get; private set; }
    
    public bool IsSnapshot( ) { return garden.IsSnapshot(); }
    public bool IsComplete( ) { return garden.IsComplete; }
    public void SnapSelect() { if (gardenObject != null) { gardenObject.SnapSelect(); } }

	void Awake()
	{
        lastSelected = null;

        // Every marker subscribes to the static event, so each selection reaches all of them and
        // each updates its MemoryActive flag.
        selectable.OnSelected += Selectable_OnSelected;
        selectable.OnDeselected += Selectable_OnDeselected;

		GardenReferenceObject.OnBecameInteractable += GardenReferenceObject_OnBecameInteractable;

		GameLevelsInputController.OnFlipToNewSequence += GameLevelsInputController_IsChangingSequence;
		GameLevelsInputController.OnArrivedAtNewSequence += GameLevelsInputController_IsChangingSequence;
	}

    void Start()
    {
        // UpdateSelectable has to run first, because Unlocked is copied from
        // selectable.interactable on the next lines.
        UpdateSelectable( );
            if (gardenObject != null)
            {
                gardenObject.Unlocked = selectable.interactable;
                // The cluster counts as unlocked when it is first in the chain or the cluster
                // before it is completed.
                gardenObject.MemoryUnlocked = parentMemory.previousMemory == null || parentMemory.previousMemory.IsCompleted();
                gardenObject.LevelsRemaining = garden.memory.CountIncompleteLevels();
				bool discovered = Progression.activePlayerData.IsDiscovered(garden) || garden.IsComplete;
                gardenObject.Discovered = discovered;
                if (garden.IsSnapshot())
                {
                    gardenObject.SequenceDiscovered = discovered || garden.memory.IsDiscovered();
                    // Only snapshots listen, so a discovery anywhere in their memory can reveal
                    // the whole sequence.
                    GardenReferenceObject.OnDiscoveredNewLevel += GardenReferenceObject_OnDiscoveredNewLevel;
                }
            }
    }

    void OnDestroy()
    {
        OnBecameInteractable -= GardenReferenceObject_OnBecameInteractable;
        GameLevelsInputController.OnFlipToNewSequence -= GameLevelsInputController_IsChangingSequence;
        GameLevelsInputController.OnArrivedAtNewSequence -= GameLevelsInputController_IsChangingSequence;
        // Removing a handler that was never added does nothing, so markers that are not snapshots
        // can run this too.
        OnDiscoveredNewLevel -= GardenReferenceObject_OnDiscoveredNewLevel;
    }

    void GameLevelsInputController_IsChangingSequence(GardenReferenceObject obj)
    {
    }
    
    void GardenReferenceObject_OnDiscoveredNewLevel(GardenReferenceObject justDiscoveredGarden)
    {
        if (garden.IsSnapshot() && justDiscoveredGarden.garden.memory == (garden.memory))
        {
            gardenObject.SequenceDiscovered = garden.memory.IsDiscovered();
            gardenObject.TriggerJustDiscovered();
            // Unsubscribes after the first matching discovery, so the reveal plays once.
            GardenReferenceObject.OnDiscoveredNewLevel -= GardenReferenceObject_OnDiscoveredNewLevel;
        }
    }
    
    void Update()
    {
        GameLevelsManager manager = GameLevelsManager.instance;
        float distance;
        // Refreshed every frame, so the animator can react as the boat moves toward or away from
        // this cluster.
        distance = manager.GetClusterBoatDistance( parentMemory );

        if (gardenObject != null)
        {
            gardenObject.DistanceToBoat = distance;
        }
    }

    public void Select()
    {
        //FROM YOUR MEMORY'S STARTING GARDEN, Press B to go to the next memory... It goes straight to the first garden.
        if (parentMemory.IsFinalMemory() && parentMemory.gardens[0] != this)
        {
            parentMemory.gardens[0].Select();
            return;
        }

        selectable.Select();
        CheckToDiscoverLevel();
    }

    public void CheckToDiscoverLevel()
    {
        PlayerSaveData playerData = Progression.activePlayerData;
        
		Debug.LogFormat(this, "{0}.CheckToDiscoverLevel({1} < {2})", name, playerData.gameProgression.HighestLevelDiscovered, garden.gardenId);
		// Compares GardenID values; for example, with the highest discovered at S02G1 and this
		// garden S02G2, the record moves to S02G2 and the event fires once.
		if (playerData.gameProgression.HighestLevelDiscovered < garden.gardenId )
		{
			if (gardenObject != null)
			{
				gardenObject.Discovered = true;
			}
			playerData.gameProgression.HighestLevelDiscovered = garden.gardenId;
			OnDiscoveredNewLevel.CallSafe(this);
		}
    }
    
    /// <summary>
    /// The callback always runs once, either from the animator when it finishes or at once when
    /// there is no animator.
    /// </summary>
    public void Resolve( Action callbackWhenFinished )
    {
        if (gardenObject != null)
        {
            gardenObject.Resolve(callbackWhenFinished);
        }
        else
        {
            callbackWhenFinished.CallSafe();
        }
    }

    private void UpdateSelectable()
    {
        if (garden.IsComplete)
        {
            selectable.interactable = true;
        }
        else
        {
            GardenReferenceObject prevGardenObject = this.GetPreviousLevel();

            if (prevGardenObject == null || prevGardenObject.garden.IsComplete)
            {
                selectable.interactable = true;
            }
            else
            {
                selectable.interactable = false;
            }
        }
    }


    /// <summary>
    /// Returns the previous garden in this cluster, or else the last garden of the nearest earlier
    /// cluster that has gardens, or null.
    /// </summary>
    private GardenReferenceObject GetPreviousLevel()
    {
        int index = parentMemory.gardens.IndexOf(this);

        //THIS MAKES THE FIRST GARDEN REFERENCE OBJECT IN BETWEEN MEGA-ISLANDS LOCKED UNTIL THE PREVIOUS MEMORY ISLAND IS COMPLETE!
        if (index > 0)
        {
            return parentMemory.gardens[index - 1];
        }
        MemoryCluster previousMemory = parentMemory.previousMemory;
        // The loop body is empty, because all the work is in the header, which walks back past
        // clusters that have no gardens.
        for (; previousMemory != null && !previousMemory.HasGardens(); previousMemory = previousMemory.previousMemory)
        {

        }
        if (previousMemory != null && previousMemory.HasGardens())
        {
            return previousMemory.gardens.Last();
        }

        return null;
    }

    private void Selectable_OnSelected(SelectableInteractiveObject obj)
    {
        OnBecameInteractable.CallSafe(this);

        if (IsSnapshot())
        {
            // Navigation is a struct copy, so it must be assigned back for the change to take
            // effect.
            var selectNav = selectable.navigation;
            //This is the snapshot
            if (lastSelected != null && lastSelected != this)
            {
                //this now gets focused from down (confusing I know)
                if (lastSelected.selectable != null && lastSelected.selectable != selectable)
                {
                    // Pressing down from the snapshot goes back to the garden that was selected
                    // before it.
                    selectNav.selectOnDown = lastSelected.selectable;
                    selectable.navigation = selectNav;
                }
            }
        }

        lastSelected = this;

        if (gardenObject != null)
        {
            // The selection highlight shows only on discovered gardens, but Discovered is set
            // regardless, so selecting a garden reveals it.
            if (garden.gardenId <= Progression.activePlayerData.gameProgression.HighestLevelDiscovered)
            {
                gardenObject.Selected = true;
            }
            gardenObject.Discovered = true;
        }
    }

    private void Selectable_OnDeselected(SelectableInteractiveObject obj)
    {
        OnBecameUninteractable.CallSafe(this);
        if (gardenObject != null)
        {
            gardenObject.Selected = false;
        }
    }

    private void GardenReferenceObject_OnBecameInteractable(GardenReferenceObject selectedGarden)
    {
        if (gardenObject != null)
        {
            gardenObject.MemoryActive = selectedGarden.parentMemory == parentMemory;
        }
    }

    /// <summary>
    /// Always true; which markers can be reached is controlled through selectable.interactable
    /// instead.
    /// </summary>
    protected override bool InternalIsInteractable(StageTimeObjectController interactingController)
    {
        return true;
    }

    protected override bool DoInteract(StageTimeObjectController interactingController)
    {
        if (gardenObject != null)
        {
            gardenObject.EnterLevel();
        }
        OnEnteredGarden.CallSafe(this);
        return true;
    }
}
