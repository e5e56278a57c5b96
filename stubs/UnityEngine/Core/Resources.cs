// Stand-in for Unity's engine (UnityEngine.Resources): data assets read from JSON files under <app>/Resources, plus host-registered prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        // Host-facing: turns root into a prefab asset (out of every scene, no messages, survives scene loads;
        // clones come out active) and fills its blank placeholders.
        public static void RegisterPrefab(string name, GameObject root)
        {
            prefabs[name] = root;
            root.prefabName = name;
            List<GameObject> all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject go in all)
            {
                go.isAsset = true;
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go.components.ToArray())
                {
                    Placeholders.Fill(c, 0);
                }
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.owner, into);
            }
        }

        // A prefab destroyed by Engine.Reset but still cached by the game's static data stands for the
        // prefab registered again under the same name.
        internal static GameObject Reregistered(GameObject old)
        {
            GameObject current;
            if ((object)old != null && old.prefabName != null && prefabs.TryGetValue(old.prefabName, out current) && !Object.IsNull(current))
            {
                return current;
            }
            return old;
        }

        internal static void ResetAll()
        {
            prefabs.Clear();
            loaded.Clear();
        }

        // The asset in <path>.json if its $type is T or derives from it; null otherwise.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Root, path + ".json");
            return File.Exists(file) ? LoadFile(file, typeof(T)) as T : null;
        }

        // Every asset under the folder (recursively, ordered by path) whose $type is T or derives from it.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            string dir = Path.Combine(Root, path ?? "");
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    T asset = LoadFile(file, typeof(T)) as T;
                    if ((object)asset != null)
                    {
                        found.Add(asset);
                    }
                }
            }
            return found.ToArray();
        }

        // One instance per file, like Unity's assets.
        static Object LoadFile(string file, Type wanted)
        {
            Object asset;
            if (!loaded.TryGetValue(file, out asset))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    JsonElement type;
                    if (doc.RootElement.ValueKind != JsonValueKind.Object || !doc.RootElement.TryGetProperty("$type", out type))
                    {
                        return null;
                    }
                    Type t = FindType(type.GetString());
                    if (t == null || !typeof(Object).IsAssignableFrom(t))
                    {
                        Debug.LogError("Resources: unknown $type '" + type.GetString() + "' in " + file);
                        return null;
                    }
                    asset = (Object)ReadObject(doc.RootElement, t);
                    asset.name = Path.GetFileNameWithoutExtension(file);
                }
                loaded[file] = asset;
            }
            return wanted.IsInstanceOfType(asset) ? asset : null;
        }

        static Type FindType(string name)
        {
            Type t;
            if (name == null)
            {
                return null;
            }
            if (!typeCache.TryGetValue(name, out t))
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (Type candidate in SafeTypes(a))
                    {
                        if (candidate.FullName == name || candidate.FullName.Replace('+', '.') == name || candidate.Name == name)
                        {
                            t = candidate;
                            break;
                        }
                    }
                    if (t != null)
                    {
                        break;
                    }
                }
                typeCache[name] = t;
            }
            return t;
        }

        static Type[] SafeTypes(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return Array.FindAll(e.Types, x => x != null);
            }
        }

        // A new instance of t (or of the element's "$type") with its serialized fields read from the element.
        static object ReadObject(JsonElement e, Type t)
        {
            JsonElement typeName;
            if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("$type", out typeName))
            {
                Type named = FindType(typeName.GetString());
                if (named != null && t.IsAssignableFrom(named))
                {
                    t = named;
                }
            }
            object target = typeof(ScriptableObject).IsAssignableFrom(t)
                ? ScriptableObject.CreateInstance(t)
                : Activator.CreateInstance(t, true);
            foreach (FieldInfo f in Placeholders.SerializedFields(t))
            {
                JsonElement v = default(JsonElement);
                // A JSON key is matched to a field name exactly first, then ignoring case; Unity's
                // own serializers match field names exactly.
                bool present = e.ValueKind == JsonValueKind.Object && (e.TryGetProperty(f.Name, out v) || TryGetIgnoreCase(e, f.Name, out v));
                if (present && v.ValueKind != JsonValueKind.Null)
                {
                    f.SetValue(target, ReadValue(v, f.FieldType, f.Name));
                }
                else if (f.GetValue(target) == null || (f.FieldType.IsValueType && !f.FieldType.IsPrimitive && !f.FieldType.IsEnum))
                {
                    f.SetValue(target, Absent(f.FieldType, f.Name));
                }
            }
            return target;
        }

        static bool TryGetIgnoreCase(JsonElement e, string name, out JsonElement value)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    value = p.Value;
                    return true;
                }
            }
            value = default(JsonElement);
            return false;
        }

        static object ReadValue(JsonElement v, Type t, string name)
        {
            if (t == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            }
            if (t == typeof(bool))
            {
                return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            }
            if (t.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String
                    ? Enum.Parse(t, v.GetString(), true)
                    : Enum.ToObject(t, v.GetInt64());
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                double d = v.ValueKind == JsonValueKind.String
                    ? double.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture)
                    : v.GetDouble();
                return Convert.ChangeType(d, t, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (t.IsArray || Cloner.IsList(t))
            {
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                List<object> items = new List<object>();
                if (v.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in v.EnumerateArray())
                    {
                        items.Add(item.ValueKind == JsonValueKind.Null ? Absent(element, name) : ReadValue(item, element, name));
                    }
                }
                if (t.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(items[i], i);
                    }
                    return array;
                }
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            if (t == typeof(GameObject))
            {
                GameObject prefab;
                if (v.ValueKind == JsonValueKind.String && prefabs.TryGetValue(v.GetString(), out prefab))
                {
                    return prefab;
                }
                // An unregistered prefab name gives a blank placeholder object with a warning,
                // where a Unity asset with a broken or missing prefab reference reads as null.
                Debug.LogWarning("Resources: no prefab registered as " + v.GetRawText() + "; a blank one stands in");
                return Placeholders.NewAssetObject(v.ValueKind == JsonValueKind.String ? v.GetString() : name);
            }
            // A field of any Component type always reads as null in this stub, whereas Unity's
            // serializer restores the reference to the component it names; other engine-object
            // fields get blank placeholders.
            if (typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t))
            {
                // art reference: a blank asset, named after the string when one is given
                return typeof(Component).IsAssignableFrom(t) ? null
                    : Placeholders.NewAsset(t, v.ValueKind == JsonValueKind.String ? v.GetString() : name);
            }
            // A ScriptableObject-typed field is built inline from a nested JSON object, giving its
            // own separate instance, and a string naming another asset falls through to Absent and
            // yields null; Unity instead resolves such a field to the shared asset it references.
            if (v.ValueKind == JsonValueKind.Object && !t.IsInterface)
            {
                return ReadObject(v, t);
            }
            return Absent(t, name);
        }

        // Value for a field missing from the JSON: empty arrays/lists, blank art, new nested [Serializable] objects.
        static object Absent(Type t, string name)
        {
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (Cloner.IsList(t))
            {
                return Activator.CreateInstance(t);
            }
            // A missing GameObject field, and a missing engine-object field that is neither a
            // component nor a ScriptableObject nor abstract, gets a blank placeholder here, while
            // Unity leaves an unassigned object reference null.
            if (t == typeof(GameObject))
            {
                return Placeholders.NewAssetObject(name);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return typeof(Component).IsAssignableFrom(t) || typeof(ScriptableObject).IsAssignableFrom(t) || t.IsAbstract
                    ? null
                    : Placeholders.NewAsset(t, name);
            }
            if (t.IsValueType && !t.IsPrimitive && !t.IsEnum && Placeholders.IsSerializableType(t))
            {
                return ReadObject(default(JsonElement), t);
            }
            if (t.IsClass && t != typeof(string) && Placeholders.IsSerializableType(t) && !t.IsAbstract
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return ReadObject(default(JsonElement), t);
            }
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }
    }
}
