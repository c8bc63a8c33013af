// Stand-in for Unity's player loop: runs the MonoBehaviour messages, coroutines, Invoke, destruction and scene
// loading on a simulated clock (1/30 s a frame). The host registers scene and prefab builders here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;
        public static event Action BeforeLateUpdate;
        public static bool IsBuildingAsset;
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static int deferAwake;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object target, float time)> toDestroy = new List<(Object, float)>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;

        class InvokeEntry { public MonoBehaviour owner; public string method; public float time, repeat; }

        // ---- registration by the host ----
        public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; if (!sceneOrder.Contains(name)) sceneOrder.Add(name); }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            bool was = IsBuildingAsset;
            IsBuildingAsset = true;
            try { return build(); } finally { IsBuildingAsset = was; }
        }
        internal static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject go)) return go;
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
            return prefabs[path] = BuildAsset(build);
        }

        // Ends every object as quitting the app does, and forgets time, coroutines and cached prefabs: a fresh start
        // of the player.
        public static void Reset()
        {
            // Only OnDisable and OnDestroy reach the objects; Unity also sends OnApplicationQuit
            // to every object before it quits.
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
            prefabs.Clear(); Exceptions.Clear();
            pendingScene = null;
            Time.Reset();
            SceneManager.activeScene = new Scene();
        }

        internal static void Register(GameObject go) { if (!go.isAsset) objects.Add(go); }
        internal static void Register(MonoBehaviour mb) { if (!mb.gameObject.isAsset) behaviours.Add(mb); }
        public static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed); }
        public static bool HasScene(string name) { return sceneBuilders.ContainsKey(name); }
        // Every live component of that type, those on active objects first.
        public static IEnumerable<Component> LiveComponents(Type type)
        {
            return LiveObjects().SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed)
                .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1);
        }

        public static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return methodCache[(type, name)] = m;
        }

        internal static object Call(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return null;
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return null;
            try
            {
                object[] pass = m.GetParameters().Length == 0 ? null : args.Length > 0 ? args : new object[m.GetParameters().Length];
                object result = m.Invoke(c, pass);
                // Any message that returns an IEnumerator runs as a coroutine here, Update and
                // LateUpdate included, whereas Unity accepts a coroutine only for Start and some
                // event messages.
                if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
                return result;
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (Exception e) { Report(e); }
            return null;
        }

        public static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.awoken || deferAwake > 0 || c.gameObject.isAsset || !c.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void WakeTree(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Wake(c);
            foreach (Transform child in go.transform.children.ToList()) WakeTree(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            if (nowActive) { WakeOrEnable(go); return; }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeFlag) ActiveChanged(child.gameObject, false);
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Call(mb, "OnDisable");
                coroutines.RemoveAll(r => r.owner == c);
            }
        }

        static void WakeOrEnable(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (!mb.awoken) Wake(mb);
                else if (mb.enabled) Call(mb, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeFlag) WakeOrEnable(child.gameObject);
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && match(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine c)
        {
            try
            {
                while (c.stack.Count > 0)
                {
                    IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext()) { c.stack.Pop(); continue; }
                    object current = top.Current;
                    if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                    c.waiting = current;
                    if (current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception e) { Report(e); }
            c.done = true;
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waiting)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-4f;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner) { invokes.RemoveAll(i => i.owner == owner); }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object target, float t) { toDestroy.Add((target, Time.time + t)); }

        internal static void DestroyNow(Object target)
        {
            if (target == null) return;
            if (target is GameObject go)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                DestroyTree(go);
                go.transform.SetParentRaw(null);
            }
            else if (target is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else target.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                c.destroyed = true;
                Forget(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Forget(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Remove(mb);
            coroutines.RemoveAll(r => r.owner == mb);
            invokes.RemoveAll(i => i.owner == mb);
        }

        // ---- scenes ----
        internal static void RequestScene(string name) { pendingScene = name; }

        public static void LoadScene(string name)
        {
            if (!sceneBuilders.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered.");
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.persistent).ToList()) DestroyNow(go);
            SceneManager.activeScene = new Scene(name, sceneOrder.IndexOf(name));
            var before = new HashSet<GameObject>(objects);
            deferAwake++;
            try { build(); }
            finally { deferAwake--; }
            foreach (GameObject go in objects.Where(g => !before.Contains(g) && g.transform.parent == null).ToList()) WakeTree(go);
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.awoken && mb.gameObject.activeInHierarchy) Call(mb, "OnLevelWasLoaded", SceneManager.activeScene.buildIndex);
            SceneManager.RaiseLoaded();
        }

        // ---- the frame ----
        public static void Frame()
        {
            Time.Advance(FrameTime);
            RunStarts();
            // Physics runs once a frame, before Update, rather than on Unity's fixed timestep, and
            // no FixedUpdate message is ever sent.
            Physics2D.Step();
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && Ready(c)) Step(c);
            foreach (InvokeEntry i in invokes.ToList())
            {
                if (i.time > Time.time + 1e-4f || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
                Call(i.owner, i.method);
            }
            try { BeforeLateUpdate?.Invoke(); } catch (Exception e) { Report(e); }
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "LateUpdate");
            foreach (var d in toDestroy.Where(d => d.time <= Time.time + 1e-4f).ToList())
            {
                toDestroy.Remove(d);
                DestroyNow(d.target);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                if (HasScene(name)) LoadScene(name);
                else Debug.LogError("Scene '" + name + "' couldn't be loaded because it is not in the build.");
            }
        }

        // As in Unity, a behaviour created by another's Start also starts before this frame's Updates.
        static void RunStarts()
        {
            List<MonoBehaviour> due;
            while ((due = behaviours.Where(mb => !mb.started && mb.awoken && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy).ToList()).Count > 0)
                foreach (MonoBehaviour mb in due)
                {
                    if (mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        // Runs frames for that much game time (unscaled, so a paused game still passes real time).
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - 1e-4f;
            while (Time.unscaledTime < end) Frame();
        }

        public static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.awoken && !mb.destroyed) Call(mb, message, arg);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal object waiting;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
