// Stand-in for Unity UI (UnityEngine.UI.ContentSizeFitter): a marker component, no layout.
using UnityEngine;

namespace UnityEngine.UI
{
    public class ContentSizeFitter : MonoBehaviour
    {
    }
}
