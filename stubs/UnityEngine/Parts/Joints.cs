// Stand-in for Unity's engine (UnityEngine.Joint, CharacterJoint, HingeJoint): connections kept as data, no constraint solving.
namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }

    public class CharacterJoint : Joint
    {
    }

    public class HingeJoint : Joint
    {
        public bool useLimits { get; set; }
    }
}
