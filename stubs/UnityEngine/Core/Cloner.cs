// Stand-in for Unity's engine (Object.Instantiate): generic deep clone of a GameObject hierarchy with references inside it remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, bool> plainStructs = new Dictionary<Type, bool>();

        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original) && original is GameObject)
            {
                original = Resources.Reregistered((GameObject)original);
            }
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject;
            if ((object)sourceGo == null && original is Component)
            {
                sourceGo = ((Component)original).gameObject;
            }
            if ((object)sourceGo == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneObject(sourceGo, map);
            root.name = sourceGo.name + "(Clone)";
            // When the source is an asset, the copy's root is set active whatever the source's own
            // flag; Unity keeps an inactive prefab root inactive in the instance.
            if (sourceGo.isAsset)
            {
                root.activeSelfFlag = true;
            }
            Transform rt = root.transform;
            if (placed)
            {
                rt.SetParentRaw(parent);
                rt.position = position;
                rt.rotation = rotation;
            }
            else if ((object)parent != null)
            {
                rt.SetParentRaw(parent);
            }
            else
            {
                rt.localPosition = sourceGo.transform.position;
                rt.localRotation = sourceGo.transform.rotation;
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if ((object)from != null && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            if (Engine.building == null && root.activeInHierarchy)
            {
                Engine.ActiveChanged(root, true);
            }
            return map[original];
        }

        // Creates the objects and empty components of the copy (no messages), recording source -> copy.
        static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.isPlaceholder = source.isPlaceholder;
            copy.placeholderDepth = source.placeholderDepth;
            map[source] = copy;
            RectTransform st = (RectTransform)source.transform;
            RectTransform ct = (RectTransform)copy.transform;
            map[st] = ct;
            ct.localPos = st.localPos;
            ct.localRot = st.localRot;
            ct.localScl = st.localScl;
            ct.size = st.size;
            ct.pivot = st.pivot;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = Engine.CreateComponent(copy, c.GetType());
                Behaviour b = c as Behaviour;
                if ((object)b != null)
                {
                    ((Behaviour)cc).enabledFlag = b.enabledFlag;
                }
                map[c] = cc;
            }
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CloneObject(child.owner, map);
                childCopy.transform.SetParentRaw(ct);
            }
            return copy;
        }

        // Copies every field declared below the engine's base classes. Fields whose type the serializer would not
        // copy (delegates, dictionaries, other plain classes) keep the value the new instance's constructor gave.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && !Messages.IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    // Every instance field of the script's own classes is copied, including
                    // private, readonly and [NonSerialized] ones; Unity copies only serialized
                    // fields and leaves the rest at the new instance's initial values.
                    if (Copyable(f.FieldType))
                    {
                        f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
                    }
                }
            }
        }

        static bool Copyable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            return t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t)
                || IsList(t) || DeepCopiedClass(t) || t.IsInterface || t == typeof(object);
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool DeepCopiedClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && (Placeholders.IsSerializableType(t) || (t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal)));
        }

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                // A null value stays null; Unity's serializer gives a null serialized array, list
                // or serializable-class field an empty or new instance in the copy.
                return null;
            }
            Object uo = value as Object;
            if ((object)uo != null)
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate || depth > 10)
            {
                return value is Delegate ? null : value;
            }
            Array array = value as Array;
            if (array != null)
            {
                if (t.GetElementType().IsPrimitive || t.GetElementType() == typeof(string))
                {
                    return array.Clone();
                }
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(CloneValue(item, map, depth + 1));
                }
                return copy;
            }
            if (t.IsValueType)
            {
                if (PlainStruct(t))
                {
                    return value;
                }
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                CopyAll(value, copy, map, depth);
                return copy;
            }
            if (DeepCopiedClass(t))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                CopyAll(value, copy, map, depth);
                return copy;
            }
            // Other objects, such as a value held in an interface- or object-typed field, are
            // shared by reference between source and copy; Unity does not copy such fields without
            // SerializeReference.
            return value;
        }

        static void CopyAll(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    f.SetValue(to, CloneValue(f.GetValue(from), map, depth + 1));
                }
            }
        }

        // A struct of primitives and enums only (Vector3, Color ...) is copied by value as is.
        static bool PlainStruct(Type t)
        {
            bool plain;
            if (!plainStructs.TryGetValue(t, out plain))
            {
                plain = true;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type ft = f.FieldType;
                    if (!(ft.IsPrimitive || ft.IsEnum || (ft.IsValueType && ft != t && PlainStruct(ft))))
                    {
                        plain = false;
                    }
                }
                plainStructs[t] = plain;
            }
            return plain;
        }
    }
}
