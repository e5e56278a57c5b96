/*
 * Draws a red wireframe box of the serialized size around the object's position in the Scene view,
 * as a visual marker while editing.
 */
using UnityEngine;

public class DrawGizmosScript : MonoBehaviour
{
    [SerializeField] Vector3 size;
    [SerializeField] string text;

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position, size);

        if (text != null)
        {
            GUIStyle style = new GUIStyle();
            style.normal.textColor = Color.black;
            style.fontSize = 20;
        }
    }
}
