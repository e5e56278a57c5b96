// Stand-in for Unity's engine (UnityEngine.MonoBehaviour): base of the game's scripts; messages are found by name by the Engine loop.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public MonoBehaviour()
        {
        }

        // Runs the routine at once up to its first yield, then from the Engine loop.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new System.NullReferenceException("StartCoroutine: routine is null");
            }
            if (isDestroyed || !owner.activeInHierarchy || owner.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartRoutine(this, routine);
        }

        // Starts a parameterless IEnumerator method by name (private and inherited ones included).
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            return StartCoroutine(routine);
        }
    }
}
