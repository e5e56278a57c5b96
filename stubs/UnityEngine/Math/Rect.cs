// Stand-in for Unity's engine (UnityEngine.Rect): a position and size rectangle.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Keeps only x, y, width, height and size; Unity's Rect also offers Contains.
    /// </summary>
    [Serializable]
    public struct Rect
    {
        float rx;
        float ry;
        float rw;
        float rh;

        public Rect(float x, float y, float width, float height)
        {
            rx = x;
            ry = y;
            rw = width;
            rh = height;
        }

        public float x { get { return rx; } set { rx = value; } }
        public float y { get { return ry; } set { ry = value; } }
        public float width { get { return rw; } set { rw = value; } }
        public float height { get { return rh; } set { rh = value; } }
        public Vector2 size { get { return new Vector2(rw, rh); } }
    }
}
