// Stand-in for the post-processing stack v1 (UnityEngine.PostProcessing): the camera behaviour, its profile and
// the depth-of-field settings the game sets. Values are held; no image is processed.
using System;

namespace UnityEngine.PostProcessing {
    public class PostProcessingBehaviour : MonoBehaviour {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile : ScriptableObject {
        public DepthOfFieldModel depthOfField = new DepthOfFieldModel();
    }

    [Serializable]
    public class DepthOfFieldModel {
        [Serializable]
        public struct Settings {
            public float focalLength;
            public float aperture;
        }

        [SerializeField] Settings m_Settings;

        public Settings settings {
            get { return m_Settings; }
            set { m_Settings = value; }
        }
    }
}

namespace UnityEngine.PostProcessing.Utilities {
    // Holds the depth-of-field settings it would drive the camera's profile with.
    public class PostProcessingController : MonoBehaviour {
        public DepthOfFieldModel.Settings depthOfField;
    }

    // Holds the target it would keep the camera focused on.
    public class FocusPuller : MonoBehaviour {
        public Transform target;
        public float offset;
    }
}
