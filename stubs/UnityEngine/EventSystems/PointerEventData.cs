// Stand-in for Unity UI events (UnityEngine.EventSystems.PointerEventData): plain data a test or the host fills in.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public int pointerId { get; set; }
    }
}
