/*
 * Sets fogStrength to 1 when its garden is interactable and to 0 otherwise. The check runs once,
 * through CoroutineRunner.CallbackThisFrame from Start, not on every frame.
 */
using UnityEngine;

public class MapLevelFogMaskController : MonoBehaviour, IEditModeBehaviour
{

    [DefaultSelf(PropertyFlags.DISABLED)]
    public GardenReferenceObject garden;

    public Renderer targetToCopy;

    public MapLevelFogMask fogCopy;

    [DefaultAssetPath("Assets/_Project/_Common/Prefabs/_Map/MapFogClonePrefab.prefab", DefaultAssetPathAttribute.Flags.DISABLED)]
    public MapLevelFogMask fogMaskPrefab;

    [Range(0,1)]
    public float fogStrength = .5f;

    private void Start()
    {
        CoroutineRunner.CallbackThisFrame(UpdateFog);
    }

    private void UpdateFog()
    {
        // A missing garden counts as not interactable.
        bool isInteractable = garden != null && garden.selectable.IsInteractable();

        fogStrength = isInteractable?1:0;
    }
}
