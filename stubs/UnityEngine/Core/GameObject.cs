// Stand-in for Unity's engine (UnityEngine.GameObject): an object in the scene holding components, with active state and tag/layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly RectTransform rectTransform;
        internal bool activeSelfFlag = true;
        internal bool dontDestroy;
        internal bool isAsset;
        internal bool isPlaceholder;
        internal int placeholderDepth;
        internal bool destroying;
        internal string prefabName;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            base.SetName(name);
            Engine.RegisterObject(this);
            // Every object here gets a RectTransform as its transform, while Unity gives objects
            // made this way a plain Transform and gives a RectTransform only to UI objects.
            rectTransform = (RectTransform)Engine.CreateComponent(this, typeof(RectTransform));
        }

        public Transform transform
        {
            get { return rectTransform; }
        }

        public int layer { get; set; }

        public string tag
        {
            get { return tagName; }
            // Any string is accepted here, while Unity throws when the tag is not defined in the
            // project's tag list.
            set { tagName = value; }
        }

        public bool CompareTag(string tag)
        {
            return tagName == tag;
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed)
                {
                    return false;
                }
                for (Transform t = rectTransform; (object)t != null; t = t.parentTransform)
                {
                    if (!t.owner.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // Sends OnEnable/OnDisable (and a first Awake) to the subtree at once when its state in the hierarchy changes.
        public void SetActive(bool value)
        {
            // A destroyed object silently ignores the call here, where Unity throws a
            // MissingReferenceException.
            if (activeSelfFlag == value || isDestroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy)
            {
                Engine.ActiveChanged(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType, -1);
        }

        public T GetComponent<T>()
        {
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is T)
                {
                    return (T)(object)components[i];
                }
            }
            // When nothing matches, Unity gives null, but a placeholder object here adds and
            // returns a new component instead.
            return PlaceholderAnswer<T>();
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is T)
                {
                    found.Add((T)(object)components[i]);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, true, found);
            return found.Count > 0 ? found[0] : PlaceholderAnswer<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        // Depth-first, the object itself first.
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, false, found);
            return found.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        static bool Collect<T>(GameObject go, bool includeInactive, bool firstOnly, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            for (int i = 0; i < go.components.Count; i++)
            {
                if (go.components[i] is T)
                {
                    found.Add((T)(object)go.components[i]);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            List<Transform> children = go.rectTransform.children;
            for (int i = 0; i < children.Count; i++)
            {
                if (Collect(children[i].owner, includeInactive, firstOnly, found))
                {
                    return true;
                }
            }
            return false;
        }

        // A blank placeholder object grows any concrete component it is asked for.
        T PlaceholderAnswer<T>()
        {
            if (isPlaceholder && !isDestroyed && Placeholders.IsConcreteComponent(typeof(T)))
            {
                return (T)(object)Engine.AddComponent(this, typeof(T), placeholderDepth);
            }
            return default(T);
        }
    }
}
