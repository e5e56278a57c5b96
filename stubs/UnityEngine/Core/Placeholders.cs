// Stand-in for Unity's engine (missing scene content): fills null serialized references of built components with blank objects.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        // Placeholder objects nest at most this many levels below the component that needed them.
        internal const int MaxDepth = 4;
        /// <summary>
        /// Fields of nested [Serializable] values are filled at most this many levels deep, while
        /// Unity's own serializer stops at 10 levels.
        /// </summary>
        const int MaxNesting = 8;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // Marked [Serializable] (what Unity's serializer requires of nested data types).
        internal static bool IsSerializableType(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static bool IsConcreteComponent(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
                && !Messages.IsEngineBase(t) && !typeof(Transform).IsAssignableFrom(t);
        }

        // Public or [SerializeField] instance fields (not [NonSerialized], not readonly), base types included.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (!fieldCache.TryGetValue(type, out fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                List<Type> chain = new List<Type>();
                for (Type t = type; t != null && !Messages.IsEngineBase(t) && t != typeof(ValueType); t = t.BaseType)
                {
                    chain.Insert(0, t);
                }
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields = list.ToArray();
                fieldCache[type] = fields;
            }
            return fields;
        }

        internal static void Fill(Component c, int depth)
        {
            FillObject(c, c.gameObject, depth, 0);
        }

        static void FillObject(object target, GameObject owner, int depth, int nesting)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                object value = f.GetValue(target);
                Type ft = f.FieldType;
                if (value == null)
                {
                    value = Blank(ft, owner, f.Name, depth, nesting);
                    if (value != null)
                    {
                        f.SetValue(target, value);
                    }
                }
                else if (nesting < MaxNesting && !ft.IsPrimitive && !ft.IsEnum && Placeholders.IsSerializableType(ft)
                    && !typeof(Object).IsAssignableFrom(ft) && !ft.IsArray && !Cloner.IsList(ft) && ft != typeof(string))
                {
                    // nested [Serializable] struct or class: its own null fields too
                    FillObject(value, owner, depth, nesting + 1);
                    if (ft.IsValueType)
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static object Blank(Type t, GameObject owner, string name, int depth, int nesting)
        {
            if (t == typeof(string) || typeof(Delegate).IsAssignableFrom(t))
            {
                // Strings stay null here, whereas Unity's serializer loads a null serialized
                // string as an empty one.
                return null;
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (Cloner.IsList(t))
            {
                return Activator.CreateInstance(t);
            }
            if (t.IsInterface || t.IsAbstract || t.IsValueType)
            {
                return null;
            }
            if (t == typeof(GameObject))
            {
                // An unassigned GameObject or Transform field stays null in Unity, while here a
                // placeholder child is made and parented under the owner as long as the depth
                // allows.
                return depth < MaxDepth ? NewChild(owner, name, depth + 1) : null;
            }
            if (typeof(Transform).IsAssignableFrom(t))
            {
                return depth < MaxDepth ? NewChild(owner, name, depth + 1).transform : null;
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (!IsConcreteComponent(t) || depth >= MaxDepth)
                {
                    return null;
                }
                // The same holds for component fields: Unity leaves them null, while here the
                // component is added on a new placeholder child one level deeper.
                return Engine.AddComponent(NewChild(owner, name, depth + 1), t, depth + 1);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(t);
                so.name = name;
                if (nesting < MaxNesting)
                {
                    FillObject(so, owner, depth, nesting + 1);
                }
                return so;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return NewAsset(t, name);
            }
            if (Placeholders.IsSerializableType(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object instance = Activator.CreateInstance(t, true);
                if (nesting < MaxNesting)
                {
                    FillObject(instance, owner, depth, nesting + 1);
                }
                return instance;
            }
            return null;
        }

        // A blank art asset (Sprite, Texture, AudioClip, Material ...) made with its parameterless constructor.
        internal static Object NewAsset(Type t, string name)
        {
            try
            {
                Object o = (Object)Activator.CreateInstance(t, true);
                o.name = name;
                return o;
            }
            catch (Exception)
            {
                return null;
            }
        }

        static GameObject NewChild(GameObject owner, string name, int depth)
        {
            GameObject child = new GameObject(name);
            child.isPlaceholder = true;
            child.placeholderDepth = depth;
            child.isAsset = owner.isAsset;
            child.layer = owner.layer;
            child.transform.SetParentRaw(owner.transform);
            return child;
        }

        // A blank prefab-like GameObject outside every scene (for data assets).
        internal static GameObject NewAssetObject(string name)
        {
            GameObject go = new GameObject(name);
            go.isAsset = true;
            go.isPlaceholder = true;
            return go;
        }
    }
}
