// Stand-in for Unity UI (UnityEngine.UI.Image): sprite and fill kept as data, nothing is drawn.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        // Clamped to 0..1 as in Unity.
        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Max(0f, Math.Min(1f, value)); }
        }
    }
}
