using Player;
using Rewired;
using UnityEngine;
using Xunit;

namespace Game.Tests {
    /// <summary>The garden camera follows its timeline shots, the right stick and overrides.</summary>
    public class CameraTests {
        static GameCamera Rig {
            get { return CameraController.instance.gameCamera; }
        }

        static float Pitch {
            get {
                float x = Rig.cameraPivot.rotation.eulerAngles.x;
                return x > 180f ? x - 360f : x;
            }
        }

        [Fact]
        public void TheCameraMovesBetweenTimelineShotsAsTimeMovesAndTheStickPitchesIt() {
            GardenPlay.Load(0);
            TestGame.Run(3f);   // the camera settles
            Assert.Equal(0f, Rig.cameraPivot.position.x, 1);
            Assert.Equal(30f, Rig.cameraOffset.localPosition.z, 0);   // the start shot's distance
            Assert.Equal(-8f, Pitch, 0);
            Assert.Equal(5f, Rig.audioListener.position.magnitude, 1);   // the listener: 5 units from the focus, towards the camera

            StandInInput.SetAxis(9, 1f);   // stick up: the camera looks further down
            TestGame.Run(4f);
            Assert.InRange(Pitch, -8f - 15f - 1f, -8f - 15f + 1f);
            StandInInput.SetAxis(9, 0f);
            TestGame.Run(4f);
            Assert.InRange(Pitch, -9f, -7f);

            GardenPlay.ScrubTo(GameScenes.BlockerShotTime);
            TestGame.Run(5f);
            Assert.Equal(GameScenes.BlockerOffset, Rig.cameraPivot.position.x, 0);
            Assert.Equal(20f, Rig.cameraOffset.localPosition.z, 0);
            Assert.True(Rig.camera.transform.position.z < 0f);   // on the near side of its yaw point
            Assert.Equal(5f, Vector3.Distance(Rig.audioListener.position, new Vector3(GameScenes.BlockerOffset, 0f, 0f)), 1);   // and it moves along
        }

        [Fact]
        public void AnOverrideBlendsInByItsPowerAndAReusedNameReplacesTheOlderOne() {
            GardenPlay.Load(0);
            var controller = CameraController.instance;
            var shot = new CameraShot.SnapShot(CameraSettings.Default, new Vector3(40f, 0f, 10f), new Vector3(40f, 0f, 0f));
            controller.PushCameraOverride(CameraPriorityLayer.Pause, "Look", shot);
            controller.SnapNextCamera = true;
            TestGame.Run(TestGame.Frame);
            Assert.Equal(0f, Rig.cameraPivot.position.x, 1);   // pushed at no power

            controller.PushCameraOverride(CameraPriorityLayer.Pause, "Look", shot);   // logged and replaced
            Assert.Single(controller.overrides);
            Assert.True(controller.SetOverridePower("Look", 0.5f));
            Assert.False(controller.SetOverridePower("Elsewhere", 1f));
            controller.SnapNextCamera = true;
            TestGame.Run(TestGame.Frame);
            Assert.Equal(20f, Rig.cameraPivot.position.x, 1);

            Assert.True(controller.PopCameraOverride("Look"));
            controller.SnapNextCamera = true;
            TestGame.Run(TestGame.Frame);
            Assert.Equal(0f, Rig.cameraPivot.position.x, 1);
        }

        [Fact]
        public void BlockedInputLetsThePitchEaseBackToTheMiddle() {
            GardenPlay.Load(0);
            StandInInput.SetAxis(10, -1f);
            TestGame.Run(2f);
            Assert.Equal(0f, CameraPitchInputController.GetPan(), 2);

            InputManager.instance.BlockInput(InputManager.BlockReason.CINEMATIC);
            TestGame.Run(2f);
            Assert.Equal(0.5f, CameraPitchInputController.GetPan(), 2);
            Assert.Equal(0.5f, CameraPitchInputController.GetPitch(), 2);
        }
    }
}
