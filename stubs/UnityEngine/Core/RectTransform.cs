// Stand-in for Unity's engine (UnityEngine.RectTransform): every GameObject's transform; anchors are taken at the parent's origin, so anchoredPosition is localPosition's x and y.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal Vector2 size = new Vector2(100f, 100f);
        /// <summary>
        /// The pivot is an internal field that stays at the centre here, whereas Unity exposes
        /// pivot as a public property that callers can set.
        /// </summary>
        internal Vector2 pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPos.x, localPos.y); }
            set { localPos = new Vector3(value.x, value.y, localPos.z); }
        }

        public Vector2 sizeDelta
        {
            get { return size; }
            set { size = value; }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(size.x * pivot.x, size.y * pivot.y); }
            set
            {
                Vector2 max = offsetMax;
                size = max - value;
                anchoredPosition = value + new Vector2(size.x * pivot.x, size.y * pivot.y);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(size.x * (1f - pivot.x), size.y * (1f - pivot.y)); }
            set
            {
                Vector2 min = offsetMin;
                size = value - min;
                anchoredPosition = min + new Vector2(size.x * pivot.x, size.y * pivot.y);
            }
        }

        public Rect rect
        {
            get { return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y); }
        }
    }
}
