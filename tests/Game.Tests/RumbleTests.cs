/*
 * Plays rumble files through RumbleManager and reads the connected joystick's motor values after
 * each step. A menu row rumbles with its own file when submitted. RumbleManager adds a looping and
 * a one-shot file and clamps the sum to 1. A garden's chime zone and the time blocker drive the
 * left motor. A RumbleFilePlayer sample is checked against numbers worked by hand. The joystick is
 * connected after booting, and its motors only change on frames the game runs.
 */
using Rewired;
using UnityEngine;
using Xunit;

namespace Game.Tests {
    /// <summary>Rumble files played through the Globals RumbleManager to the joystick.</summary>
    public class RumbleTests {
        /// <summary>
        /// Connects the pad after the boot, then runs one frame so the pad is registered before any
        /// rumble plays.
        /// </summary>
        static Joystick BootWithPad() {
            TestGame.Boot(3.5f);   // the start menu is up
            var pad = StandInInput.ConnectJoystick("XBox One For Windows");
            TestGame.Run(TestGame.Frame);
            return pad;
        }

        [Fact]
        public void AMenuRowRumblesThePadForTheLengthOfItsFileAndBackWithTheCancelOne() {
            MenuInput.StartMenu();
            var pad = StandInInput.ConnectJoystick("XBox One For Windows");
            MenuInput.Press(MenuInput.Submit);   // the title menu
            MenuInput.Down();
            MenuInput.Down();   // Options

            // Submit is held one frame and released one frame, so the motors are read while the
            // submit file still plays at 0.6.
            StandInInput.SetButton(MenuInput.Submit, true);
            TestGame.Run(TestGame.Frame);
            StandInInput.SetButton(MenuInput.Submit, false);
            TestGame.Run(TestGame.Frame);
            Assert.Equal(0.6f, pad.vibrationLeftMotor, 3);
            Assert.Equal(0.6f, pad.vibrationRightMotor, 3);

            // 0.3 s outlasts the submit file, leaving the motors at 0, and the options panel has
            // moved the selection to Back.
            TestGame.Run(0.3f);
            Assert.Equal(0f, pad.vibrationLeftMotor);
            Assert.Equal("Back", MenuInput.Selected.transform.parent.name);
            StandInInput.SetButton(MenuInput.Submit, true);
            TestGame.Run(TestGame.Frame * 2);
            StandInInput.SetButton(MenuInput.Submit, false);
            // Back plays a different file, which reads 0.4 on the left motor.
            Assert.Equal(0.4f, pad.vibrationLeftMotor, 3);   // Back: the cancel file
        }

        [Fact]
        public void PlayingFilesAddUpWithinOneLoopsKeepGoingAndNothingStartsWhileRumbleIsOff() {
            var pad = BootWithPad();
            var rumble = RumbleManager.instance;
            // The loop plays at half volume, so adding the one-shot's 0.6 makes 1.1, which is
            // clamped to 1.
            var loop = rumble.PlayLooping(rumble.pushbackForwards);
            loop.volume = 0.5f;
            rumble.PlayOneShot(rumble.menuSubmit);
            TestGame.Run(TestGame.Frame);
            Assert.Equal(1f, pad.vibrationLeftMotor, 3);   // 0.5 + 0.6, kept within 1

            // After 1 s the one-shot is over and the loop has wrapped, so only its 0.5 remains.
            TestGame.Run(1f);   // the one-shot has ended, the loop wrapped round
            Assert.Equal(0.5f, pad.vibrationLeftMotor, 3);

            rumble.StopLooping(loop);
            TestGame.Run(TestGame.Frame);
            Assert.Equal(0f, pad.vibrationLeftMotor);

            // With no file, or with rumble switched off, the play calls return null instead of a
            // player. The finally block restores the static switch for other tests.
            Assert.Null(rumble.PlayOneShot(null));   // no file set: nothing to play
            try {
                RumbleManager.RumbleEnabled = false;
                Assert.Null(rumble.PlayLooping(rumble.pushbackBackwards));
            } finally {
                RumbleManager.RumbleEnabled = true;
            }
        }

        [Fact]
        public void InAGardenTheChimesZoneAndPushingTimeAgainstTheBlockerRumbleThePad() {
            GardenPlay.Load(0);
            var pad = StandInInput.ConnectJoystick("XBox One For Windows");
            // Each frame's left motor is rounded to hundredths and collected in a set, so the
            // asserts can find levels seen at any point in the 360 frames, not only at the end.
            var felt = new System.Collections.Generic.HashSet<float>();
            StandInInput.SetAxis(7, 1f);   // walk past the chime into the blocker
            for (int i = 0; i < 360; i++) {
                TestGame.Run(TestGame.Frame);
                felt.Add(Mathf.Round(pad.vibrationLeftMotor * 100f) / 100f);
            }
            Assert.Contains(0.5f, felt);   // into the chime's zone
            Assert.Contains(0.3f, felt);   // and out of it
            // The elastic strength is negative while pushing into the blocker, so its negation is
            // the expected motor level.
            float push = -GardenInputManager.GetElasticStrength();
            Assert.True(push > 0.5f);
            Assert.Equal(push, pad.vibrationLeftMotor, 2);

            StandInInput.SetAxis(7, 0f);
            // Releasing the axis and running 3 s lets the rumble die away to 0.
            TestGame.Run(3f);
            Assert.Equal(0f, pad.vibrationLeftMotor);
        }

        [Fact]
        public void AFileSampleAddsModifierAndNoiseAndVolumeScalesOnlyAmplitudes() {
            // Resets the game and builds the file in memory, so the sample is computed without any
            // scene.
            TestGame.Reset();
            var modifier = ScriptableObject.CreateInstance<RumbleModifier>();
            modifier.curve = AnimationCurve.Linear(0f, 0.1f, 1f, 0.1f);
            var file = ScriptableObject.CreateInstance<RumbleFile>();
            file.duration = 1f;
            file.ampCurve = new RumbleCurve { curve = AnimationCurve.Linear(0f, 0f, 1f, 0.8f), mod = modifier };
            // Percentage noise of +50% on the left/right values, half split from the shared base of +50%.
            file.ampCurve.noise.noiseRange = new FloatRange(0.5f, 0.5f);
            file.ampCurve.noise.isPercentageBased = true;
            file.loAmpCurve = new RumbleCurve();
            file.hiAmpCurve = new RumbleCurve();
            file.loFreqCurve = new RumbleCurve { curve = AnimationCurve.Linear(0f, 100f, 1f, 100f) };
            file.hiFreqCurve = new RumbleCurve { curve = AnimationCurve.Linear(0f, 200f, 1f, 200f) };
            // Half way through a 1 s file at half volume: amp curve 0.4, plus modifier 0.1, times
            // 1.5 from the +50% noise, times 0.5 volume, gives 0.375.
            var player = new RumbleFilePlayer(file) { playbackHead = 0.5f, volume = 0.5f };

            var sample = player.GetCurrentValue();

            Assert.Equal((0.4f + 0.1f) * 1.5f * 0.5f, sample.left.amp, 4);
            Assert.Equal(sample.left.amp, sample.right.amp, 4);
            Assert.Equal(0.5f, sample.left.loAmp, 4);
            Assert.Equal(100f, sample.left.loFreq, 4);   // volume leaves frequencies alone
            Assert.Equal(200f, sample.right.hiFreq, 4);

            Assert.True(player.IsCurrentSampleValid());
            player.playbackHead = 1.01f;
            Assert.False(player.IsCurrentSampleValid());   // past the end of the file
        }
    }
}
