using DarkTonic.MasterAudio;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;
using static Game.Tests.GardenPlay;

namespace Game.Tests {
    /// <summary>The characters gaze ahead along their path, their IK follows the animation, they step audibly and leave ghosts at a blocker.</summary>
    public class PresentationTests {
        [Fact]
        public void ScrubbingMovesTheGazeAheadPlaysFootstepsAndPushingAtTheBlockerLeavesGhosts() {
            Load(0);
            ScrubTo(2f);
            var gaze = Arina.lookAtController.transform.position;
            // The gaze is 2 units further along the path, a third of a unit beyond, at head height 1.
            Assert.True(Vector3.Distance(Arina.transform.position + new Vector3(2.33f, 1f, 0f), gaze) < 0.05f);
            Assert.Equal(0.4f, Arina.GetComponent<LookAtIK>().solver.IKPositionWeight, 3);

            // The walk clip's footstep event: the grass step plays at the left foot.
            var feet = Arina.GetComponent<FootstepPlayer>();
            feet.PlayFootstep(true, 0f);
            var step = MasterAudio.FindGroupTransform(Player.GameScenes.Footstep).GetComponentInChildren<SoundGroupVariation>();
            Assert.True(step.IsPlaying);
            Assert.Equal(feet.leftFoot.position, step.transform.position);

            // Pushing into the blocker makes a ghost of each character; going back evaporates them.
            Scrub(1f, 4f);
            Assert.NotNull(GameObject.Find("Arina (GHOST)"));
            Assert.NotNull(GameObject.Find("Frendt (GHOST)"));
            Scrub(-1f, 1f);
            TestGame.Run(1f);
            Assert.Null(GameObject.Find("Arina (GHOST)"));
        }

        [Fact]
        public void TheAnimationWeighsTheGazeDownAndTheMostTransparentFadeWins() {
            Load(0);
            var animator = Arina.GetComponent<Animator>();
            var lookAt = Arina.GetComponent<LookAtIK>();
            float bodyWeight = lookAt.solver.bodyWeight;
            animator.SetFloat("LookAtWeight", 0.75f);
            animator.SetFloat("LookAtBodyWeight", 0.5f);
            TestGame.Run(TestGame.Frame * 2);
            Assert.Equal(0.4f * 0.25f, lookAt.solver.IKPositionWeight, 3);
            Assert.Equal(bodyWeight * 0.5f, lookAt.solver.bodyWeight, 3);

            // The ghost manager keeps a fader on each character; owners combine by the minimum.
            var fader = Arina.GetComponent<CharacterFading>();
            var body = Arina.GetComponentInChildren<SkinnedMeshRenderer>();
            fader[FadeOwner.Default] = 0.6f;
            fader[FadeOwner.TimeBlocker] = 0.3f;
            Assert.Equal(0.3f, fader.GetAlpha(), 3);
            Assert.Equal("Ghost", body.sharedMaterials[0].name);
            fader[FadeOwner.TimeBlocker] = 0f;   // an owner at 0 lets go
            fader[FadeOwner.Default] = 0f;
            Assert.Equal(1f, fader.GetAlpha());
            Assert.Same(Arina.data.defaultMaterial, body.sharedMaterials[0]);
        }
    }
}
