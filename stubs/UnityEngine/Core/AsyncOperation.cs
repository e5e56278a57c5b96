// Stand-in for Unity's engine (UnityEngine.AsyncOperation): a scene load that completes at the next frame.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool finished;

        public float progress
        {
            get { return finished ? 1f : 0f; }
        }

        public bool isDone
        {
            get { return finished; }
        }
    }
}
