/*
 * Checks the audio options against the mixer held by AudioManager. Moving the sliders with menu
 * input sets the saved preferences and the mixer levels. The louder of sound and music becomes
 * MasterVolume, and each channel is scaled relative to it. The levels and slider positions return
 * after TestGame.Restart. A sound slider at zero mutes the MasterAudio mixer, and each change
 * plays the up or down sound for its direction.
 */
using DarkTonic.MasterAudio;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.MenuInput;

namespace Game.Tests {
    /// <summary>The volume sliders drive the balanced mixer levels, mute at zero and are saved.</summary>
    public class VolumeTests {
        /// <summary>
        /// Reads a named parameter from AudioManager's main mixer.
        /// </summary>
        static float Mixer(string parameter) {
            return AudioManager.instance.mainMixer.GetVolume(parameter);
        }

        [Fact]
        public void TheSlidersBalanceTheMixerAroundTheLouderChannelAndTheLevelsComeBackAtTheNextStart() {
            var menu = StartMenu();
            OpenOptions(1);   // Audio
            Down();
            var sound = Row<AddOptionsVolumeSlider>(menu, "SoundVolume");
            Assert.Equal(sound.slider.slider.gameObject, Selected);
            Assert.Equal(1f, sound.slider.slider.normalizedValue, 3);
            // Two Left steps take sound from 1 to 0.8, so a step is 0.1; six on the music row
            // below end it at 0.4.
            Left();
            Left();
            Down();
            for (int i = 0; i < 6; i++) {
                Left();
            }

            // Master follows the louder channel, 0.8; SFX is 0.8 / 0.8 = 1 and music 0.4 / 0.8 =
            // 0.5.
            Assert.Equal(0.8f, Mixer("MasterVolume"), 3);
            Assert.Equal(1f, Mixer("SfxVolume"), 3);
            Assert.Equal(0.5f, Mixer("MusicVolume"), 3);
            Assert.Equal(0.8f, Progression.activePlayerData.gamePreferences.SoundVolume, 3);
            Assert.Equal(0.4f, Progression.activePlayerData.gamePreferences.MusicVolume, 3);

            // The mixer is read before the options open, so the saved levels were applied at start
            // and not by the panel.
            TestGame.Restart(5.5f);
            Assert.Equal(0.8f, Mixer("MasterVolume"), 3);
            Assert.Equal(0.5f, Mixer("MusicVolume"), 3);
            menu = Object.FindObjectOfType<IntroStartMenu>();
            OpenOptions(1);
            Assert.Equal(0.4f, Row<AddOptionsVolumeSlider>(menu, "MusicVolume").slider.slider.normalizedValue, 3);
        }

        [Fact]
        public void SoundAtZeroMutesTheMixerAndEachStepPlaysTheSoundForItsDirectionUnlessSetQuietly() {
            var menu = StartMenu();
            OpenOptions(1);
            var slider = Row<AddOptionsVolumeSlider>(menu, "SoundVolume").slider.slider;
            var up = MasterAudio.FindGroupTransform(GameScenes.VolumeUp).GetComponentInChildren<SoundGroupVariation>();
            var down = MasterAudio.FindGroupTransform(GameScenes.VolumeDown).GetComponentInChildren<SoundGroupVariation>();
            Assert.False(up.IsPlaying || down.IsPlaying);   // set quietly when the panel showed

            // Setting normalizedValue directly still counts as a change: zero mutes and plays the
            // down sound, then 0.3 unmutes, plays up and sets SFX to 0.3.
            slider.normalizedValue = 0f;
            Assert.True(MasterAudio.MixerMuted);
            Assert.True(down.IsPlaying);
            slider.normalizedValue = 0.3f;
            Assert.False(MasterAudio.MixerMuted);
            Assert.True(up.IsPlaying);
            Assert.Equal(0.3f, AudioManager.instance.GetVolume(VolumeType.SFX), 3);
        }
    }
}
