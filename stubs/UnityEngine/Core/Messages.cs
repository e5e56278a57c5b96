// Stand-in for Unity's engine (script messages): finds Awake/Start/Update... by name via reflection, private and inherited ones included.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Messages
    {
        public MethodInfo Awake;
        public MethodInfo OnEnable;
        public MethodInfo Start;
        public MethodInfo FixedUpdate;
        public MethodInfo Update;
        public MethodInfo LateUpdate;
        public MethodInfo OnDisable;
        public MethodInfo OnDestroy;
        public MethodInfo OnApplicationQuit;
        public bool HasFrameMessages;

        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

        public static Messages For(Type type)
        {
            Messages m;
            if (!cache.TryGetValue(type, out m))
            {
                m = new Messages();
                m.Awake = FindMethod(type, "Awake");
                m.OnEnable = FindMethod(type, "OnEnable");
                m.Start = FindMethod(type, "Start");
                m.FixedUpdate = FindMethod(type, "FixedUpdate");
                m.Update = FindMethod(type, "Update");
                m.LateUpdate = FindMethod(type, "LateUpdate");
                m.OnDisable = FindMethod(type, "OnDisable");
                m.OnDestroy = FindMethod(type, "OnDestroy");
                m.OnApplicationQuit = FindMethod(type, "OnApplicationQuit");
                m.HasFrameMessages = m.Start != null || m.FixedUpdate != null || m.Update != null || m.LateUpdate != null;
                cache[type] = m;
            }
            return m;
        }

        // Parameterless instance method of that name, walking base types up to the engine's own classes.
        public static MethodInfo FindMethod(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        internal static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        // Calls a message; an exception is logged and the loop goes on.
        public static object Send(Component target, MethodInfo method)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return null;
            }
        }
    }
}
