// Stand-in for the Unity engine's player loop (not the real engine): the host registers scenes and resources, runs frames, gives input and reads the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static Action<string> Output;
        public static readonly List<string> Log = new List<string>();
        public static int screenWidth = 1080, screenHeight = 1920;
        // input for the next frame only
        public static bool mouseDown;
        public static Vector3 mousePosition;
        public static KeyCode? keyDown;
        public static event Action ResetEvent;
        public static event Action<float, float> Tweens;

        const double Eps = 1e-5; // float frame lengths do not add up exactly
        internal static readonly List<GameObject> all = new List<GameObject>();        // scene objects, creation order
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>(); // their scripts, creation order
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int activeScene = -1;
        static (int index, LoadSceneMode mode)? nextScene;
        static bool inPass, anyDestroyed;

        sealed class Invocation { public MonoBehaviour mb; public string method; public double at; }

        public static void Print(string line)
        {
            Log.Add(line);
            Output?.Invoke(line);
        }

        // Runs action; an exception it throws is logged as "[error] Type: message (where)" (for handlers the host calls itself).
        public static void Try(Action action, string where)
        {
            try { action(); }
            catch (Exception e) { Error(e, where); }
        }

        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }
        public static void RegisterResource(string path, Func<Object> make) { resources[path] = make; loaded.Remove(path); }

        // Marks go and its hierarchy as an asset (a prefab): out of the scene, no messages, not found, kept across loads.
        public static GameObject Asset(GameObject go)
        {
            Tree(go, g => g.asset = true);
            all.RemoveAll(g => g.asset);
            scripts.RemoveAll(s => s.go.asset);
            return go;
        }

        public static IEnumerable<GameObject> Objects => all.Where(g => !g.destroyed).ToArray();

        public static void SendToAll(string message, params object[] args)
        {
            foreach (var mb in scripts.ToArray())
                if (mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, message, args);
        }

        public static void Reset(bool prefsInMemory)
        {
            foreach (var go in all.ToArray())
                if (!go.destroyed && go.tr.parentTr is null) DestroyNow(go);
            foreach (var go in all) Tree(go, g => { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; });
            all.Clear(); scripts.Clear(); pending.Clear(); toStart.Clear(); routines.Clear(); invokes.Clear(); toDestroy.Clear(); loaded.Clear();
            Physics2D.Reset();
            nextScene = null;
            activeScene = -1;
            anyDestroyed = false;
            Time.Reset();
            mouseDown = false; mousePosition = Vector3.zero; keyDown = null;
            screenWidth = 1080; screenHeight = 1920;
            Application.platform = RuntimePlatform.Android;
            ResetEvent?.Invoke();
            Log.Clear();
            PlayerPrefs.Reset(prefsInMemory);
        }

        // One frame: pending Awake/OnEnable/Start, Update, due coroutines and Invokes, LateUpdate, tweens, 2D physics,
        // animation clips, destroys, then a pending scene load (whose objects get Awake/OnEnable/Start at once).
        public static void Frame(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            PendingPass();
            // Only Update and LateUpdate are broadcast each frame. Unity also sends FixedUpdate,
            // which is never sent here.
            Broadcast("Update");
            RunRoutines();
            RunInvokes();
            Broadcast("LateUpdate");
            if (Tweens != null) Try(() => Tweens(Time.deltaTime, Time.unscaledDeltaTime), "tweens");
            // 2D physics steps once a frame, by that frame's scaled delta, after LateUpdate. Unity
            // steps it at a fixed time step before Update.
            Physics2D.Step(Time.deltaTime);
            Animation.Run(Time.deltaTime);
            DestroyPending();
            mouseDown = false;
            keyDown = null;
            if (nextScene is (int index, LoadSceneMode mode)) { nextScene = null; LoadNow(index, mode); }
        }

        // Frames of 1/60 s until that much (unscaled) play time has passed.
        public static void Wait(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds * 60 - 1e-3); n > 0; n--) Frame();
        }

        // ---- object life ----

        internal static void Register(GameObject go) { all.Add(go); MarkPending(go); }
        internal static void MarkPending(GameObject go)
        {
            if (go.inPending) return;
            go.inPending = true;
            pending.Add(go);
        }

        static void PendingPass()
        {
            if (inPass) return;
            inPass = true;
            try
            {
                while (true)
                {
                    while (pending.Count > 0)
                    {
                        var batch = pending.ToArray();
                        pending.Clear();
                        foreach (var go in batch)
                        {
                            go.inPending = false;
                            if (go.destroyed || go.asset) continue;
                            go.passed = true;
                            Activate(go);
                        }
                    }
                    bool any = false;
                    toStart.Sort((a, b) => a.uid.CompareTo(b.uid));
                    foreach (var mb in toStart.ToArray())
                        if (!mb.started && !mb.destroyed && mb.on && !mb.go.asset && !mb.go.dying && mb.go.activeInHierarchy)
                        {
                            mb.started = any = true;
                            Call(mb, "Start");
                        }
                    toStart.RemoveAll(mb => mb.started || mb.destroyed);
                    if (!any && pending.Count == 0) break;
                }
            }
            finally { inPass = false; }
        }

        // go is active in the hierarchy: Awake (once) and OnEnable for its scripts and those below it.
        internal static void Activate(GameObject go)
        {
            if (go.destroyed || go.asset || !go.activeInHierarchy) return;
            go.passed = true;
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Animation an && !an.playing) { an.playing = true; an.time = 0; }
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    toStart.Add(mb);
                    Call(mb, "Awake");
                }
                if (mb.on && !mb.live && !mb.destroyed && go.activeInHierarchy)
                {
                    mb.live = true;
                    Call(mb, "OnEnable");
                }
            }
            foreach (var child in go.tr.children.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Activate(child.go);
            }
        }

        // go is no longer active in the hierarchy: OnDisable below it, and its coroutines stop.
        internal static void Deactivated(GameObject go)
        {
            Disable(go);
            foreach (var r in routines)
                if (!r.done && !r.owner.go.activeInHierarchy) r.done = true;
        }

        static void Disable(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Animation an) an.playing = false;
                else if (c is MonoBehaviour mb && mb.live)
                {
                    mb.live = false;
                    Call(mb, "OnDisable");
                }
            }
            foreach (var child in go.tr.children.ToArray())
                if (child.go.active) Disable(child.go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.destroyed || mb.go.asset || !mb.go.activeInHierarchy) return;
            if (mb.on && !mb.live) { mb.live = true; Call(mb, "OnEnable"); }
            else if (!mb.on && mb.live) { mb.live = false; Call(mb, "OnDisable"); }
        }

        static void Broadcast(string message)
        {
            foreach (var mb in scripts.ToArray())
                if (mb.started && mb.on && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, message);
        }

        internal static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.dying = true;
            toDestroy.Add(obj);
        }

        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            if (anyDestroyed) Compact();
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            anyDestroyed = true;
            if (o is GameObject go)
            {
                if (!go.asset)
                {
                    Disable(go);
                    Tree(go, g => { foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy"); });
                }
                if (!(go.tr.parentTr is null)) { RemoveRef(go.tr.parentTr.children, go.tr); go.tr.parentTr = null; }
                Tree(go, g => { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; });
            }
            else if (o is Component c)
            {
                // A Transform is left in place with no message. Unity refuses to destroy it and
                // logs an error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                RemoveRef(c.go.components, c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void Compact()
        {
            anyDestroyed = false;
            all.RemoveAll(g => g.destroyed);
            scripts.RemoveAll(s => s.destroyed);
            toStart.RemoveAll(s => s.destroyed);
            foreach (var r in routines) if (r.owner.destroyed) r.done = true;
            routines.RemoveAll(r => r.done);
            invokes.RemoveAll(i => i.mb.destroyed);
        }

        static void Tree(GameObject go, Action<GameObject> f)
        {
            f(go);
            foreach (var child in go.tr.children.ToArray()) Tree(child.go, f);
        }

        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        // ---- messages ----

        // Sends a message to one script: the most derived method of that name and argument count, whatever its access.
        // Returns whether the script has it; an exception it throws is logged and the frame goes on.
        internal static bool Call(MonoBehaviour mb, string name, params object[] args)
        {
            var key = (mb.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = mb.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return false;
            try
            {
                // Any message whose method returns an IEnumerator runs as a coroutine, Awake and
                // Update included. Unity does this only for some messages, such as Start.
                if (m.Invoke(mb, args) is IEnumerator routine) StartRoutine(mb, routine);
            }
            catch (Exception e)
            {
                Error(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, mb.GetType().Name + "." + name + " on " + mb.go.name);
            }
            return true;
        }

        internal static void Error(Exception e, string where)
        {
            var frame = new System.Diagnostics.StackTrace(e, true).GetFrames().FirstOrDefault(f => f.GetFileLineNumber() > 0);
            MethodBase at = frame?.GetMethod();
            Print("[error] " + e.GetType().Name + ": " + e.Message.Replace('\n', ' ') + " (" + where
                + (at == null ? "" : ", at " + Plain(at.DeclaringType, at.Name) + " line " + frame.GetFileLineNumber()) + ")");
        }

        // "Type.Method" without the compiler's names for iterators and lambdas
        static string Plain(Type t, string method)
        {
            while (t != null && t.Name.StartsWith("<"))
            {
                method = t.Name.Length > 2 && t.Name[1] != '>' ? t.Name : method;
                t = t.DeclaringType;
            }
            int a = method.IndexOf('<'), b = method.IndexOf('>');
            if (a >= 0 && b > a + 1) method = method.Substring(a + 1, b - a - 1);
            return t?.Name + "." + method;
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.destroyed || mb.go.asset || !mb.go.activeInHierarchy)
            {
                Print("[error] Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            object y;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                y = c.routine.Current;
            }
            catch (Exception e)
            {
                c.done = true;
                Error(e, "coroutine " + Plain(c.routine.GetType(), "MoveNext") + " on " + c.owner.go.name);
                return;
            }
            // Unity waits on other yield instructions, such as WaitUntil or
            // WaitForSecondsRealtime, by their own rule. Here they count as a one-frame wait.
            c.readyFrame = Time.frameCount + 1; // null, or anything else: the next frame
            c.resumeAt = y is WaitForSeconds w ? Time.timeD + w.seconds : double.MinValue;
            c.waitFor = y as Coroutine;
        }

        static void RunRoutines()
        {
            foreach (var c in routines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                if (Time.frameCount < c.readyFrame || (c.waitFor != null && !c.waitFor.done) || Time.timeD + Eps < c.resumeAt) continue;
                Step(c);
            }
            routines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
        {
            invokes.Add(new Invocation { mb = mb, method = method, at = Time.timeD + delay });
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!i.mb.destroyed && Time.timeD + Eps < i.at) continue;
                RemoveRef(invokes, i);
                if (!i.mb.destroyed && !Call(i.mb, i.method))
                    Print("[error] Trying to Invoke method: " + i.mb.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        // ---- scenes and resources ----

        internal static void RequestScene(int index, LoadSceneMode mode) { nextScene = (index, mode); }
        internal static bool HasScene(int index) => scenes.ContainsKey(index);

        static void LoadNow(int index, LoadSceneMode mode)
        {
            if (!scenes.TryGetValue(index, out var build))
            {
                Print("[error] Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in all.ToArray())
                    if (!go.destroyed && go.tr.parentTr is null && !go.kept) DestroyNow(go);
                Compact();
                activeScene = index;
            }
            Try(build, "building scene " + index);
            PendingPass();
        }

        internal static Object LoadResource(string path)
        {
            if (loaded.TryGetValue(path, out var o) && o) return o;
            if (!resources.TryGetValue(path, out var make)) return null;
            o = make();
            if (o is GameObject go) Asset(go);
            loaded[path] = o;
            return o;
        }
    }
}
