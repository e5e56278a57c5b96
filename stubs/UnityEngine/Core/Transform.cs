// Stand-in for Unity's engine (UnityEngine.Transform): hierarchy and real local/world position, rotation and scale math, no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos = Vector3.zero;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        internal Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// A root object always reports index 0, and SetSiblingIndex ignores it, whereas Unity
        /// orders root objects within their scene.
        /// </summary>
        public int GetSiblingIndex()
        {
            return (object)parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if ((object)parentTransform == null)
            {
                return;
            }
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = Quaternion.Normalize(value); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return (object)parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set
            {
                localRot = Quaternion.Normalize((object)parentTransform == null
                    ? value
                    : Quaternion.Inverse(parentTransform.rotation) * value);
            }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        // Product of the scales up the chain (rotation skew ignored).
        internal Vector3 lossyScale
        {
            get { return (object)parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPos + localRot * Vector3.Scale(localScl, position);
            return (object)parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = (object)parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
            p = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Divide(p.x, localScl.x), Divide(p.y, localScl.y), Divide(p.z, localScl.z));
        }

        static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        // Keeps the world pose (worldPositionStays = true).
        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentTransform))
            {
                return;
            }
            for (Transform t = parent; (object)t != null; t = t.parentTransform)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: '" + name + "' can't become a child of itself or of its own child");
                    return;
                }
            }
            bool wasActive = owner.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = (object)parent == null ? Vector3.one : parent.lossyScale;
                localScl = new Vector3(Divide(worldScale.x, ps.x), Divide(worldScale.y, ps.y), Divide(worldScale.z, ps.z));
            }
            // Only a change in activity is reported here; Unity also sends
            // OnTransformParentChanged and OnTransformChildrenChanged, which this SetParent does
            // not send.
            if (wasActive != owner.activeInHierarchy)
            {
                Engine.ActiveChanged(owner, !wasActive);
            }
        }

        // Re-links without keeping the world pose and without messages.
        internal void SetParentRaw(Transform parent)
        {
            if ((object)parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = parent;
            if ((object)parent != null)
            {
                parent.children.Add(this);
            }
        }
    }
}
