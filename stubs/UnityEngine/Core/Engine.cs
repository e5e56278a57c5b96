// Stand-in for Unity's engine (the player loop): host-facing control of simulated frames, plus the life cycle the other engine types use.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // One frame of unscaled time; deltaTime is FrameTime * timeScale.
        public const float FrameTime = 0.02f;

        // Optional: every Debug line also goes here.
        public static Action<string> LogHandler;

        struct PendingDestroy
        {
            public Object target;
            public double due;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Component> frameComponents = new List<Component>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
        static readonly object logLock = new object();
        static double fixedAccumulator;
        static bool stepping;

        // Non-null while a scene builder runs: messages are deferred and created components collected here.
        internal static List<Component> building;

        // ---------- host-facing ----------

        // Fresh world: everything destroyed (DontDestroyOnLoad objects and prefabs too), registries cleared,
        // clock reset (timeScale 1), tweens killed, persistentDataPath set and PlayerPrefs read back from it.
        public static void Reset(string persistentDataPath)
        {
            building = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.isDestroyed && (object)go.transform.parentTransform == null)
                {
                    DestroyGameObject(go);
                }
            }
            objects.Clear();
            components.Clear();
            frameComponents.Clear();
            routines.Clear();
            pendingDestroys.Clear();
            fixedAccumulator = 0;
            SceneManager.ResetAll();
            Resources.ResetAll();
            Time.ResetClock();
            // The seed is fixed on every Reset, so runs repeat; Unity seeds its Random state
            // differently at each start.
            Random.Reseed(12345);
            try
            {
                DG.Tweening.DOTween.KillAll();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (persistentDataPath != null)
            {
                Application.persistentDataPath = persistentDataPath;
            }
            PlayerPrefs.Reload();
        }

        // One frame: (pending scene switch) -> Start -> FixedUpdate -> Update -> coroutines -> DOTween ->
        // LateUpdate -> WaitForEndOfFrame coroutines -> due Destroy calls.
        public static void Step()
        {
            if (stepping)
            {
                throw new InvalidOperationException("Engine.Step was called from inside a frame");
            }
            stepping = true;
            try
            {
                Time.BeginFrame();
                SceneManager.ApplyPending();
                RunStarts();
                fixedAccumulator += Time.deltaTime;
                Time.inFixedStep = true;
                try
                {
                    while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
                    {
                        fixedAccumulator -= Time.fixedDeltaTime;
                        CallAll(3);
                    }
                }
                finally
                {
                    Time.inFixedStep = false;
                }
                CallAll(4);
                ResumeRoutines(false);
                try
                {
                    DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                CallAll(5);
                ResumeRoutines(true);
                ProcessDestroys();
                Compact();
            }
            finally
            {
                stepping = false;
            }
        }

        // Steps until that much unscaled time has passed.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        // OnApplicationQuit to every live component, then PlayerPrefs.Save().
        public static void Quit()
        {
            foreach (Component c in components.ToArray())
            {
                if (!c.isDestroyed && !c.owner.isAsset && c.awoken && c.owner.activeInHierarchy)
                {
                    Messages.Send(c, c.messages.OnApplicationQuit);
                }
            }
            PlayerPrefs.Save();
        }

        // Live components on active objects that are of that type or implement it, in creation order.
        public static Component[] FindAll(Type t)
        {
            List<Component> found = new List<Component>();
            foreach (Component c in components)
            {
                if (!c.isDestroyed && t.IsInstanceOfType(c) && !c.owner.isAsset && c.owner.activeInHierarchy)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        // ---------- registries ----------

        internal static void RegisterObject(GameObject go)
        {
            objects.Add(go);
        }

        // Creates the component on go without any message.
        internal static Component CreateComponent(GameObject go, Type type)
        {
            GameObject previous = Component.constructingOwner;
            Component.constructingOwner = go;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                Component.constructingOwner = previous;
            }
            c.owner = go;
            c.messages = Messages.For(type);
            go.components.Add(c);
            components.Add(c);
            if (c.messages.HasFrameMessages)
            {
                frameComponents.Add(c);
            }
            if (building != null)
            {
                building.Add(c);
            }
            return c;
        }

        // AddComponent: required components first, blank fields filled when fillDepth >= 0, then Awake/OnEnable
        // at once if the object is active (deferred while a scene is being built).
        internal static Component AddComponent(GameObject go, Type type, int fillDepth)
        {
            if (Object.IsNull(go))
            {
                throw new NullReferenceException("AddComponent on a destroyed GameObject");
            }
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent: '" + type + "' is not a concrete component type");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type a RequireComponent names is added; Unity's RequireComponent
                // can name up to three.
                Type need = req.m_Type0;
                if (need != null && FindOn(go, need) == null)
                {
                    AddComponent(go, need, fillDepth);
                }
            }
            Component c = CreateComponent(go, type);
            if (fillDepth >= 0)
            {
                Placeholders.Fill(c, fillDepth);
            }
            if (building == null && !go.isAsset && go.activeInHierarchy)
            {
                AwakeAndEnable(c);
            }
            return c;
        }

        static Component FindOn(GameObject go, Type t)
        {
            foreach (Component c in go.components)
            {
                if (t.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        // ---------- life cycle ----------

        internal static void AwakeAndEnable(Component c)
        {
            if (c.isDestroyed)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Send(c, c.messages.Awake);
            }
            if (c.isDestroyed || c.enableSent || !c.EnabledSelf || !c.owner.activeInHierarchy)
            {
                return;
            }
            c.enableSent = true;
            Messages.Send(c, c.messages.OnEnable);
        }

        static void Disable(Component c)
        {
            if (c.enableSent)
            {
                c.enableSent = false;
                Messages.Send(c, c.messages.OnDisable);
            }
        }

        // go just became active or inactive in the hierarchy: messages to its subtree.
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building != null || go.isAsset)
            {
                return;
            }
            List<GameObject> subtree = new List<GameObject>();
            CollectActiveSelf(go, subtree);
            foreach (GameObject g in subtree)
            {
                if (nowActive)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (ReferenceEquals(c.owner, g) && g.activeInHierarchy)
                        {
                            AwakeAndEnable(c);
                        }
                    }
                }
                else
                {
                    StopRoutines(g);
                    foreach (Component c in g.components.ToArray())
                    {
                        Disable(c);
                    }
                }
            }
        }

        static void CollectActiveSelf(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
            {
                if (child.owner.activeSelfFlag)
                {
                    CollectActiveSelf(child.owner, into);
                }
            }
        }

        static void CollectAll(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
            {
                CollectAll(child.owner, into);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building != null || b.isDestroyed || b.owner.isAsset || !b.awoken || !b.owner.activeInHierarchy)
            {
                return;
            }
            if (b.enabledFlag)
            {
                AwakeAndEnable(b);
            }
            else
            {
                Disable(b);
            }
        }

        // ---------- destroy ----------

        internal static void ScheduleDestroy(Object target, float delay)
        {
            PendingDestroy p;
            p.target = target;
            p.due = Time.timeD + Math.Max(0f, delay);
            pendingDestroys.Add(p);
        }

        internal static void DestroyNow(Object target)
        {
            if (target is GameObject)
            {
                DestroyGameObject((GameObject)target);
            }
            else if (target is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + target.name + "'. Destroy the GameObject instead.");
            }
            else if (target is Component)
            {
                DestroyComponent((Component)target);
            }
            else
            {
                target.isDestroyed = true;
            }
        }

        // OnDisable then OnDestroy to the whole subtree, then it is gone (== null).
        internal static void DestroyGameObject(GameObject go)
        {
            if (go.isDestroyed || go.destroying)
            {
                return;
            }
            List<GameObject> all = new List<GameObject>();
            CollectAll(go, all);
            foreach (GameObject g in all)
            {
                g.destroying = true;
                StopRoutines(g);
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    Disable(c);
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c.awoken && !c.isDestroyed)
                    {
                        Messages.Send(c, c.messages.OnDestroy);
                    }
                }
            }
            go.transform.SetParentRaw(null);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components)
                {
                    c.isDestroyed = true;
                }
                g.isDestroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.isDestroyed)
            {
                return;
            }
            Disable(c);
            if (c.awoken)
            {
                Messages.Send(c, c.messages.OnDestroy);
            }
            c.isDestroyed = true;
            c.owner.components.Remove(c);
            foreach (Coroutine co in routines)
            {
                if (ReferenceEquals(co.owner, c))
                {
                    co.done = true;
                }
            }
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 16 && pendingDestroys.Count > 0; pass++)
            {
                List<PendingDestroy> due = new List<PendingDestroy>();
                for (int i = pendingDestroys.Count - 1; i >= 0; i--)
                {
                    if (pendingDestroys[i].due <= Time.timeD + 1e-6)
                    {
                        due.Insert(0, pendingDestroys[i]);
                        pendingDestroys.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                {
                    break;
                }
                foreach (PendingDestroy p in due)
                {
                    if (!Object.IsNull(p.target))
                    {
                        DestroyNow(p.target);
                    }
                }
            }
        }

        // Scene switch: every root that is not DontDestroyOnLoad (nor a prefab) is destroyed.
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.isDestroyed && !go.isAsset && !go.dontDestroy && (object)go.transform.parentTransform == null)
                {
                    DestroyGameObject(go);
                }
            }
            Compact();
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.isDestroyed);
            components.RemoveAll(c => c.isDestroyed);
            frameComponents.RemoveAll(c => c.isDestroyed);
        }

        // ---------- frame phases ----------

        static void RunStarts()
        {
            for (int pass = 0; pass < 64; pass++)
            {
                bool any = false;
                foreach (Component c in frameComponents.ToArray())
                {
                    if (c.started || !c.awoken || !Runs(c))
                    {
                        continue;
                    }
                    c.started = true;
                    any = true;
                    IEnumerator routine = Messages.Send(c, c.messages.Start) as IEnumerator;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (routine != null && (object)mb != null && Runs(mb))
                    {
                        mb.StartCoroutine(routine);
                    }
                }
                if (!any)
                {
                    break;
                }
            }
        }

        static bool Runs(Component c)
        {
            return !c.isDestroyed && c.EnabledSelf && !c.owner.isAsset && c.owner.activeInHierarchy;
        }

        // 3 = FixedUpdate, 4 = Update, 5 = LateUpdate
        static void CallAll(int which)
        {
            foreach (Component c in frameComponents.ToArray())
            {
                if (!c.started)
                {
                    continue;
                }
                System.Reflection.MethodInfo m = which == 3 ? c.messages.FixedUpdate
                    : which == 4 ? c.messages.Update : c.messages.LateUpdate;
                if (m != null && Runs(c))
                {
                    Messages.Send(c, m);
                }
            }
        }

        // ---------- coroutines ----------

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            Advance(co);
            if (!co.done)
            {
                routines.Add(co);
            }
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e, co.owner);
                co.done = true;
                return;
            }
            if (!more)
            {
                co.done = true;
                return;
            }
            object current = co.routine.Current;
            co.yieldFrame = Time.frameCount;
            if (current is WaitForSeconds)
            {
                co.wait = Coroutine.Wait.Seconds;
                co.resumeAt = Time.timeD + ((WaitForSeconds)current).seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                co.wait = Coroutine.Wait.EndOfFrame;
            }
            else
            {
                // Any other yielded value resumes on the next frame, including a Coroutine, a
                // nested IEnumerator or a CustomYieldInstruction; Unity would instead wait for the
                // nested routine to finish or for the instruction's condition.
                co.wait = Coroutine.Wait.NextFrame;
            }
        }

        static void ResumeRoutines(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.isDestroyed || !co.owner.owner.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                bool resume;
                if (endOfFrame)
                {
                    resume = co.wait == Coroutine.Wait.EndOfFrame;
                }
                else if (co.wait == Coroutine.Wait.NextFrame)
                {
                    resume = co.yieldFrame < Time.frameCount;
                }
                else
                {
                    resume = co.wait == Coroutine.Wait.Seconds && co.yieldFrame < Time.frameCount
                        && Time.timeD + 1e-5 >= co.resumeAt;
                }
                if (resume)
                {
                    Advance(co);
                }
            }
            routines.RemoveAll(co => co.done);
        }

        static void StopRoutines(GameObject g)
        {
            foreach (Coroutine co in routines)
            {
                if (ReferenceEquals(co.owner.owner, g))
                {
                    co.done = true;
                }
            }
        }

        // ---------- log ----------

        internal static void Write(string line)
        {
            // Newlines become spaces so each log call gives one line; Unity's console keeps
            // multi-line messages.
            line = line.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
            lock (logLock)
            {
                Console.Out.WriteLine(line);
            }
            Action<string> handler = LogHandler;
            if (handler != null)
            {
                handler(line);
            }
        }
    }
}
