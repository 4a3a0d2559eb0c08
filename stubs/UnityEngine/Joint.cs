// Stand-in for Unity's UnityEngine.Joint, FixedJoint, HingeJoint, ConfigurableJoint, ConfigurableJointMotion and Cloth
// (engine API: hold what is set, simulate nothing).
namespace UnityEngine {
    public enum ConfigurableJointMotion {
        Locked = 0,
        Free = 2
    }

    public class Joint : Component {
        public Rigidbody connectedBody { get; set; }
    }

    public class FixedJoint : Joint {
    }

    public class HingeJoint : Joint {
    }

    public class ConfigurableJoint : Joint {
        public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion yMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion zMotion { get; set; } = ConfigurableJointMotion.Free;
    }

    public class Cloth : Component {
    }
}
