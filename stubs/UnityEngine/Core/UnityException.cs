// Stand-in for Unity's engine (UnityEngine.UnityException): an exception type the game throws.
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }
}
