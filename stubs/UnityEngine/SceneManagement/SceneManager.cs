// Stand-in for Unity's engine (UnityEngine.SceneManagement.SceneManager): scenes are host-registered builders; a load happens at the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<string> buildList = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static string pendingScene;
        static Scene active = new Scene("", -1);

        // Host-facing: scene names in build order (build index = position).
        public static void SetBuildList(params string[] names)
        {
            buildList.Clear();
            buildList.AddRange(names);
        }

        // Host-facing: the action that creates the scene's root objects.
        public static void RegisterBuilder(string name, Action build)
        {
            builders[name] = build;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            Request(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Request(NameOf(sceneBuildIndex));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Request(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Request(NameOf(sceneBuildIndex));
        }

        static string NameOf(int index)
        {
            return index >= 0 && index < buildList.Count ? buildList[index] : "#" + index;
        }

        static AsyncOperation Request(string sceneName)
        {
            if (sceneName == null || (!buildList.Contains(sceneName) && !builders.ContainsKey(sceneName)))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build list");
                return null;
            }
            pendingScene = sceneName;
            AsyncOperation op = new AsyncOperation();
            pendingOps.Add(op);
            return op;
        }

        // Called by Engine.Step: destroys the old scene's objects (not DontDestroyOnLoad ones), builds the new one
        // with messages deferred, fills its blank placeholders, then sends Awake/OnEnable in creation order.
        internal static void ApplyPending()
        {
            if (pendingScene == null)
            {
                return;
            }
            string sceneName = pendingScene;
            AsyncOperation[] ops = pendingOps.ToArray();
            pendingScene = null;
            pendingOps.Clear();

            Engine.DestroySceneObjects();
            active = new Scene(sceneName, buildList.IndexOf(sceneName));
            List<Component> created = new List<Component>();
            Engine.building = created;
            try
            {
                Action build;
                if (builders.TryGetValue(sceneName, out build) && build != null)
                {
                    build();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            try
            {
                foreach (Component c in created.ToArray())
                {
                    if (!c.isDestroyed)
                    {
                        Placeholders.Fill(c, 0);
                    }
                }
            }
            finally
            {
                Engine.building = null;
            }
            foreach (Component c in created)
            {
                if (!c.isDestroyed && !c.owner.isAsset && c.owner.activeInHierarchy)
                {
                    Engine.AwakeAndEnable(c);
                }
            }
            foreach (AsyncOperation op in ops)
            {
                op.finished = true;
            }
        }

        internal static void ResetAll()
        {
            buildList.Clear();
            builders.Clear();
            pendingOps.Clear();
            pendingScene = null;
            active = new Scene("", -1);
        }
    }
}
