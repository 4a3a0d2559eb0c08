namespace Game.Tests {
    /// <summary>
    /// Plays a garden as the player does: boots, loads a garden of the memory through the loading
    /// screen, and drives the controller (axis 7 scrubs time, button 8 interacts, 4 submits).
    /// </summary>
    public static class GardenPlay {
        public static GardenData Garden(int index) {
            return LevelSequenceList.instance.memories[0].gardens[index];
        }

        /// <summary>Boots to the start menu, then loads the memory's garden (0, 1, or 2 the snapshot).</summary>
        public static void Load(int index) {
            TestGame.Boot(4f);
            GameLoadingScreen.LoadIntoGarden(Garden(index));
            TestGame.Run(3f);
        }

        public static float StageTime {
            get { return StageTimeManager.GetTime(TimeType.StageTime); }
        }

        public static void Scrub(float value, float seconds) {
            Rewired.StandInInput.SetAxis(7, value);
            TestGame.Run(seconds);
            Rewired.StandInInput.SetAxis(7, 0f);
        }

        /// <summary>Scrubs forwards until stage time reaches the given time.</summary>
        public static void ScrubTo(float stageTime) {
            Rewired.StandInInput.SetAxis(7, 1f);
            for (int i = 0; i < 1800 && StageTime < stageTime; i++) {
                TestGame.Run(TestGame.Frame);
            }
            Rewired.StandInInput.SetAxis(7, 0f);
            TestGame.Run(0.5f);
        }

        /// <summary>
        /// Walks Arina to the garden's key object (the chime, or the flower in the second garden) and
        /// uses it: Act2 opens the blocker.
        /// </summary>
        public static void UseTheKeyObject() {
            ScrubTo(3f);
            MenuInput.Press(8);
            TestGame.Run(3f);
        }

        /// <summary>Uses the key object and walks Arina on to the end of the bridge, where the beacon is.</summary>
        public static void WalkToTheBeacon() {
            UseTheKeyObject();
            ScrubTo(12f);
        }

        public static Character Arina {
            get { return Character.characters[(int)CharacterIdentifier.Arina]; }
        }

        public static Character Frendt {
            get { return Character.characters[(int)CharacterIdentifier.Frendt]; }
        }
    }
}
