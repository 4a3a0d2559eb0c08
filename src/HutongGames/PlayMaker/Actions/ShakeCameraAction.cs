/*
 * PlayMaker state action that, on entering the state, finds the Camera on the chosen owner, shakes
 * it with the configured settings, and finishes at once.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("GB")]
    [Tooltip("Shake the camera.")]
    public class ShakeCameraAction : FsmStateAction
    {
        public FsmOwnerDefault camera;

        public ShakeCameraSettings settings;

        public override void OnEnter()
        {
            base.OnEnter();

            UnityEngine.Camera nativeCamera = FsmHelp.GetOwnerComponent<UnityEngine.Camera>(camera, this);
            // When no Camera is found the shake is skipped, but the action still finishes
            // immediately.
            if (nativeCamera != null)
                settings.Shake(nativeCamera);

            Finish();
        }
    }
}
