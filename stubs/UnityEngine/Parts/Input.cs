// Stand-in for Unity's engine (UnityEngine.Input, legacy Input Manager, and Touch): no device, so no touches, zero axes, no keys, the mouse at the origin.
using System;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        private static readonly Touch[] none = new Touch[0];

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return none; }
        }

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds: there are no touches.", "index");
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }
}
