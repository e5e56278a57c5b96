// Stand-in for Unity's engine (UnityEngine.Camera): view settings kept as data, nothing is rendered.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float[] layerCullDistances { get; set; } = new float[32];

        // The first live camera (Unity also requires the "MainCamera" tag; only gizmo code asks).
        public static Camera main
        {
            get { return FindObjectOfType<Camera>(); }
        }

        // Perspective mapping: x/y in 0..1 across the view, z the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            var local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
            return transform.TransformPoint(local);
        }
    }
}
