// Stand-in for Standard Assets' CrossPlatformInputManager (UnityStandardAssets.CrossPlatformInput): a registry of virtual axes, mobile semantics.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        public class VirtualAxis
        {
            float value;

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public string name { get; private set; }

            public void Update(float value)
            {
                this.value = value;
            }

            public float GetValue
            {
                get { return value; }
            }
        }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axes.ContainsKey(axis.name))
            {
                Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
                return;
            }
            axes.Add(axis.name, axis);
        }

        public static void UnRegisterVirtualAxis(string name)
        {
            axes.Remove(name);
        }

        public static bool AxisExists(string name)
        {
            return axes.ContainsKey(name);
        }

        public static VirtualAxis VirtualAxisReference(string name)
        {
            VirtualAxis axis;
            return axes.TryGetValue(name, out axis) ? axis : null;
        }

        /// <summary>
        /// An unknown name gives 0 without being added; Standard Assets' mobile input registers a
        /// new axis under such a name, so a later RegisterVirtualAxis of it logs an error.
        /// </summary>
        public static float GetAxis(string name)
        {
            VirtualAxis axis;
            return axes.TryGetValue(name, out axis) ? axis.GetValue : 0f;
        }
    }
}
