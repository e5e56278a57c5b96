// Stand-in for Unity's engine (UnityEngine.Animation, legacy): Play is accepted, nothing animates.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool Play()
        {
            return true;
        }
    }
}
