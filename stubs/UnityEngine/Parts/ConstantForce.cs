// Stand-in for Unity's engine (UnityEngine.ConstantForce): the force is kept as data, never applied.
namespace UnityEngine
{
    public class ConstantForce : Behaviour
    {
        public Vector3 relativeForce { get; set; }
    }
}
