// Stand-in for Unity's engine (UnityEngine.LayerMask): layer name <-> number table; unknown names get a stable number on first use.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static readonly Dictionary<string, int> numbers = new Dictionary<string, int>();

        static LayerMask()
        {
            Define("Default", 0);
            Define("TransparentFX", 1);
            Define("Ignore Raycast", 2);
            Define("Water", 4);
            Define("UI", 5);
        }

        static void Define(string name, int layer)
        {
            names[layer] = name;
            numbers[name] = layer;
        }

        // Builtin names keep their numbers; others take the next free user layer (8..31), -1 when full.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            int layer;
            if (numbers.TryGetValue(layerName, out layer))
            {
                return layer;
            }
            // Unity instead returns -1 for any name not set in the project's layer settings, while
            // here such a name takes the next free slot.
            for (int i = 8; i < 32; i++)
            {
                if (names[i] == null)
                {
                    Define(layerName, i);
                    return i;
                }
            }
            return -1;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 && names[layer] != null ? names[layer] : "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
