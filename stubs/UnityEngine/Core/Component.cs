// Stand-in for Unity's engine (UnityEngine.Component): a part attached to a GameObject, with component look-ups.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic]
        internal static GameObject constructingOwner;

        internal GameObject owner;
        internal bool awoken;
        internal bool started;
        internal bool enableSent;
        internal Messages messages;

        public Component()
        {
            owner = constructingOwner;
        }

        public GameObject gameObject
        {
            // Still returns the owner after the component is destroyed, where Unity throws
            // MissingReferenceException.
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        // true for plain components; Behaviour answers its enabled flag.
        internal virtual bool EnabledSelf
        {
            get { return true; }
        }

        internal override string GetName()
        {
            return (object)owner != null ? owner.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if ((object)owner != null)
            {
                owner.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }
    }
}
