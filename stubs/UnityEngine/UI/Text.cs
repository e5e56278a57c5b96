// Stand-in for Unity UI (UnityEngine.UI.Text): the string kept as data, nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string content = string.Empty;

        // Never null, as in Unity: null is stored as an empty string.
        public virtual string text
        {
            get { return content; }
            set { content = value ?? string.Empty; }
        }
    }
}
