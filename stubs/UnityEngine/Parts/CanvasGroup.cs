// Stand-in for Unity's engine (UnityEngine.CanvasGroup): alpha and raycast flag kept as data.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }
}
