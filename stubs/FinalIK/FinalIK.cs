// Stand-in for FinalIK's RootMotion.FinalIK components the game reads and weights (no IK is solved here).
using UnityEngine;

namespace RootMotion.FinalIK {
    public class AimIK : MonoBehaviour {
        public IKSolverAim solver = new IKSolverAim();

        // The game's patch that re-applies the pose outside play mode; there is no pose to fix here.
        public void FORCE_FIX() {
        }
    }

    public class IKSolverAim {
        public float IKPositionWeight = 1f;
    }

    public class LookAtIK : MonoBehaviour {
        public IKSolverLookAt solver = new IKSolverLookAt();

        // See AimIK.FORCE_FIX.
        public void FORCE_FIX() {
        }
    }

    public class IKSolverLookAt {
        public float IKPositionWeight = 1f;
        public float bodyWeight;
        public LookAtBone head = new LookAtBone();

        public class LookAtBone {
            public Transform transform;
        }
    }

    public class FullBodyBipedIK : MonoBehaviour {
        public BipedReferences references = new BipedReferences();
    }

    public class BipedReferences {
        public Transform leftHand;
        public Transform rightHand;
        public Transform leftFoot;
        public Transform rightFoot;
    }

    public class Grounder : MonoBehaviour {
        public float weight = 1f;
    }
}
