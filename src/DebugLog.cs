/*
 * Appends lines to a UI Text through a static Log that writes to whichever instance last called
 * Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugLog : MonoBehaviour
{
    static DebugLog _current;
    [SerializeField]
    Text textDebug;

    public void Init()
    {
        _current = this;
    }
    public static void Log(string value)
    {
        _current.textDebug.text += string.Format("{0}\n", value);
    }
}
