// Stand-in for Unity's editor drawing (UnityEngine.Gizmos, GUIStyle, GUIStyleState): nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// GUIStyle and GUIStyleState keep only fontSize, normal and textColor.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }
}
