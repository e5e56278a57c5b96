// Stand-in for Unity UI (UnityEngine.UI.Button): only fetched and enabled/disabled by the game; taps come from the host.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
    }
}
