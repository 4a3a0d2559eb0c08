/*
 * Chooses the post-processing profile for the main camera. At Start it finds the
 * PostProcessingBehaviour on CameraMain and applies the snapshot profile when the loaded garden is
 * a snapshot, or the default profile otherwise. ApplySnapshotFilter switches to the snapshot
 * profile later, but until Start has found the camera, Apply does nothing.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

[ExecuteInEditMode]
public class ApplyPostProcessingEffect : MonoBehaviour
{
    public PostProcessingProfile defaultProfile;
    public PostProcessingProfile snapshotProfile;

    [System.NonSerialized]
    PostProcessingBehaviour cameraControl;

    void Start()
    {
        if (cameraControl == null && CameraMain.instance != null)
        {
            cameraControl = CameraMain.instance.GetComponent<PostProcessingBehaviour>();
        }

        GardenData loadedGarden = SceneLoaderManager.GetLoadedGarden();

        if (loadedGarden != null && GardenDataUtils.IsSnapshot(loadedGarden))
        {
            Apply(snapshotProfile);
        }
        else
        {
            Apply(defaultProfile);
        }
    }

    public void ApplySnapshotFilter()
    {
        Apply(snapshotProfile);
    }

    void Apply(PostProcessingProfile profile)
    {
        // A missing profile leaves the camera's current profile unchanged.
        if (profile != null && cameraControl != null)
        {
            cameraControl.profile = profile;
        }
    }
}
