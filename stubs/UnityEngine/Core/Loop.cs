// Stand-in for Unity's player loop, coroutines, Time and SceneManagement, plus EngineHost: the host-only class
// through which a host (the start in examples/, a test) registers build settings and scene builders, holds keys
// and steps frames. Message order per frame: Start, FixedUpdate + 2D physics (at the fixed step), Update,
// Invoke timers and coroutines, LateUpdate, camera pass (visibility, OnRenderImage, OnGUI), end-of-frame
// coroutines, destroys, scene loads (and what their Awake destroyed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    /// <summary>
    /// Counts the stepped unscaled clock, which advances by frameTime each frame, not wall-clock
    /// seconds as in Unity.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitUntil : CustomYieldInstruction { Func<bool> p; public WaitUntil(Func<bool> predicate) { p = predicate; } public override bool keepWaiting { get { return !p(); } } }
    public class WaitWhile : CustomYieldInstruction { Func<bool> p; public WaitWhile(Func<bool> predicate) { p = predicate; } public override bool keepWaiting { get { return p(); } } }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> ready;
        internal bool done, atFixed, atEnd;
        internal int steppedFrame;
        internal bool Holds(IEnumerator e) { return stack.Contains(e); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Only 0 or 1 here; Unity reports partial progress while a load runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        /// <summary>
        /// Ignored here: a load finishes when loads are processed whether this is true or false,
        /// where Unity holds a load at 0.9 progress until it is set to true.
        /// </summary>
        public bool allowSceneActivation = true;
        /// <summary>
        /// A handler added after Finish has run is never called here, where Unity calls a handler
        /// added to a finished operation at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Finish() { isDone = true; completed?.Invoke(this); }
    }

    public static class Time
    {
        internal static bool inFixed;
        internal static float frameDelta, fixedTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta * timeScale; } }
        public static float unscaledDeltaTime { get { return frameDelta; } }
        /// <summary>
        /// Keeps the frame's time inside FixedUpdate, where Unity returns fixedTime there.
        /// </summary>
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Follows the stepped unscaled clock instead of real elapsed time, so a run gives the same
        /// value however fast it executes.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        internal static float levelLoadTime;
        public static int frameCount { get; internal set; }
    }

    public static partial class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal class Timer { public MonoBehaviour owner; public string method; public float due, repeat; public Action action; }
        internal static readonly List<Timer> invokes = new List<Timer>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Renderer, bool> visible = new Dictionary<Renderer, bool>();
        static int deferDepth;
        static readonly List<GameObject> deferred = new List<GameObject>();
        static float fixedAccum;

        /// <summary>Seconds of game time one frame lasts (before timeScale).</summary>
        public static float frameTime = 1f / 60f;
        /// <summary>Where Debug.Log writes; null discards.</summary>
        public static System.IO.TextWriter log;
        public static bool quitRequested;
        public static readonly List<string> openedURLs = new List<string>();
        /// <summary>Exceptions the scripts threw (Unity logs them and goes on).</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>Destroys everything and puts the engine back to its start, for a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            objects.Clear(); destroyQueue.Clear(); routines.Clear(); invokes.Clear(); visible.Clear(); deferred.Clear();
            deferDepth = 0; fixedAccum = 0; quitRequested = false; openedURLs.Clear(); errors.Clear();
            Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f; Time.time = Time.unscaledTime = Time.fixedTime = Time.levelLoadTime = 0f; Time.frameCount = 0;
            Random.InitState(12345);
            Input.Reset();
            SceneManager.Reset();
            Screen.fullScreen = true;
            PlayerPrefs.Load();
        }

        /// <summary>Build settings: scene names by build index.</summary>
        public static void SetBuildSettings(params string[] sceneNames) { SceneManager.buildNames = sceneNames.ToList(); }
        /// <summary>How a scene is built when it loads: the objects the editor would have laid out.</summary>
        public static void RegisterScene(string sceneName, Action build) { SceneManager.builders[sceneName] = build; }
        /// <summary>Opens a scene as the player opens the first one, at once.</summary>
        public static void Open(string sceneName) { SceneManager.LoadScene(sceneName); LoadScenes(); }

        /// <summary>Builds objects as a scene file would: Awake and OnEnable run once all of them are laid out.</summary>
        public static void Build(Action build)
        {
            deferDepth++;
            try { build(); }
            finally
            {
                if (--deferDepth == 0)
                {
                    List<GameObject> list = deferred.ToList(); deferred.Clear();
                    foreach (GameObject g in list) if (g.activeInHierarchy) Activate(g);
                }
            }
        }

        public static void Hold(KeyCode key) { Input.held.Add(key); }
        public static void Release(KeyCode key) { Input.held.Remove(key); }
        public static void SetKey(KeyCode key, bool down) { if (down) Hold(key); else Release(key); }
        public static void SetMousePosition(Vector3 p) { Input.mouse = p; }

        public static void Step(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }
        /// <summary>Runs frames until seconds of game time (scaled) have passed, at most maxFrames.</summary>
        public static void RunSeconds(float seconds, int maxFrames = 100000)
        {
            float end = Time.time + seconds;
            for (int i = 0; i < maxFrames && Time.time < end - 1e-5f; i++) Step();
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.frameDelta = frameTime;
            Time.unscaledTime += frameTime;
            Time.time += frameTime * Time.timeScale;
            Input.NextFrame();

            foreach (MonoBehaviour b in Behaviours()) if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start", null); }

            fixedAccum += frameTime * Time.timeScale;
            while (fixedAccum >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0f)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    Each("FixedUpdate");
                    Physics2D.Simulate(Time.fixedDeltaTime);
                    RunRoutines(c => c.atFixed);
                }
                finally { Time.inFixed = false; }
            }

            Each("Update");
            foreach (Timer t in invokes.ToList())
            {
                if (Time.time < t.due - 1e-6f || !invokes.Contains(t)) continue;
                if (t.repeat > 0f) t.due += t.repeat; else invokes.Remove(t);
                if (t.action != null) t.action();
                else if (!t.owner.destroyed) Call(t.owner, t.method, null);
            }
            RunRoutines(c => !c.atFixed && !c.atEnd);
            Each("LateUpdate");

            foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
            {
                bool was, now = r.enabled && r.isVisible;
                visible.TryGetValue(r, out was);
                visible[r] = now;
                if (now != was) r.gameObject.Dispatch(now ? "OnBecameVisible" : "OnBecameInvisible", null);
            }
            foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                if (cam.enabled)
                    foreach (MonoBehaviour b in cam.gameObject.components.OfType<MonoBehaviour>().ToList())
                        if (b.isActiveAndEnabled && Find(b.GetType(), "OnRenderImage") != null)
                            Call(b, "OnRenderImage", new object[] { new RenderTexture(Screen.width, Screen.height, 24), new RenderTexture(Screen.width, Screen.height, 24) });
            Each("OnGUI");
            RunRoutines(c => c.atEnd);

            DestroyQueued();
            LoadScenes();
        }

        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                List<Object> q = destroyQueue.ToList(); destroyQueue.Clear();
                foreach (Object o in q) DestroyNow(o);
            }
        }
        // as in Unity, an object of a loaded scene destroyed in its Awake or OnEnable never starts
        static void LoadScenes()
        {
            SceneManager.ProcessLoads();
            DestroyQueued();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
        }
        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, message, null);
        }

        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo m;
            if (methods.TryGetValue((type, name), out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        // calls a message by name; an IEnumerator result runs as a coroutine, as Unity does
        internal static void Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return;
            int n = m.GetParameters().Length;
            object[] args = n == 0 ? null : arg as object[] ?? new[] { arg };
            if (args != null && args.Length != n) args = n == 1 ? new[] { arg } : null;
            object r;
            // as in Unity, an exception in a message is logged and the frame goes on
            try { r = m.Invoke(b, args); }
            catch (TargetInvocationException e) { errors.Add(e.InnerException); Debug.LogError(e.InnerException); return; }
            if (r is IEnumerator e2) StartRoutine(b, e2, null);
        }

        internal static void AwakeComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            if (deferDepth > 0) { if (!deferred.Contains(c.gameObject)) deferred.Add(c.gameObject); return; }
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
        }
        internal static void Activate(GameObject g)
        {
            if (deferDepth > 0) { if (!deferred.Contains(g)) deferred.Add(g); return; }
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed && g.activeInHierarchy) AwakeComponent(b);
        }
        internal static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.enabled && b.awoken) Call(b, "OnDisable", null);
                StopRoutines(c => c.owner == b);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform.Subtree().Reverse().ToList())
                {
                    GameObject x = t.gameObject;
                    bool act = x.activeInHierarchy;
                    foreach (Component c in x.components.ToList()) DestroyComponent(c, act);
                    x.destroyed = true;
                    objects.Remove(x);
                }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            }
            else if (o is Component c) { DestroyComponent(c, c.gameObject.activeInHierarchy); c.gameObject.components.Remove(c); }
            else o.destroyed = true;
        }
        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (active && b.enabled && b.awoken) Call(b, "OnDisable", null);
                if (b.awoken) Call(b, "OnDestroy", null);
                StopRoutines(r => r.owner == b);
                invokes.RemoveAll(i => i.owner == b);
            }
            c.destroyed = true;
        }

        internal static IEnumerable<Object> AllOfType(Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type)) return objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();
            return objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>().ToList();
        }

        internal static void Later(float t, Action a) { invokes.Add(new Timer { due = Time.time + t, repeat = -1f, action = a }); }
        internal static void AddInvoke(MonoBehaviour b, string method, float t, float repeat)
        {
            invokes.Add(new Timer { owner = b, method = method, due = Time.time + t, repeat = repeat });
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string method)
        {
            Coroutine c = new Coroutine { owner = owner, method = method };
            c.stack.Push(e);
            // On an inactive or destroyed owner this returns a coroutine already marked done and
            // logs nothing, where Unity logs an error for an inactive game object and returns
            // null.
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { c.done = true; return c; }
            routines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopRoutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in routines.Where(x => which(x)).ToList()) { c.done = true; routines.Remove(c); }
        }
        static void RunRoutines(Func<Coroutine, bool> phase)
        {
            foreach (Coroutine c in routines.ToList())
            {
                if (c.done || !routines.Contains(c) || c.steppedFrame == Time.frameCount && !c.atFixed && !c.atEnd) continue;
                if (!phase(c) || (c.ready != null && !c.ready())) continue;
                Advance(c);
            }
        }
        static void Advance(Coroutine c)
        {
            c.steppedFrame = Time.frameCount;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { errors.Add(e); Debug.LogError(e); c.done = true; routines.Remove(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; routines.Remove(c); return; }
                    continue;
                }
                Wait(c, top.Current);
                return;
            }
        }
        static void Wait(Coroutine c, object y)
        {
            c.atFixed = y is WaitForFixedUpdate;
            c.atEnd = y is WaitForEndOfFrame;
            int frame = Time.frameCount;
            if (y is WaitForSeconds w) { float due = Time.time + w.seconds; c.ready = () => Time.time >= due - 1e-5f; }
            else if (y is WaitForSecondsRealtime wr) { float due = Time.unscaledTime + wr.seconds; c.ready = () => Time.unscaledTime >= due - 1e-5f; }
            else if (y is Coroutine inner) c.ready = () => inner.done;
            else if (y is AsyncOperation op) c.ready = () => op.isDone;
            else if (y is CustomYieldInstruction cy) c.ready = () => !cy.keepWaiting;
            else if (y is IEnumerator nested) { c.stack.Push(nested); c.ready = null; Advance(c); }
            else c.ready = null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        internal string sceneName;
        internal int index;
        public string name { get { return sceneName; } }
        public int buildIndex { get { return index; } }
        public bool isLoaded { get { return SceneManager.loaded.Contains(this); } }
        public bool IsValid() { return handle != 0; }
        public GameObject[] GetRootGameObjects()
        {
            Scene s = this;
            return EngineHost.objects.Where(g => !g.destroyed && g.transform.parent == null && g.scene == s).ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        internal static List<string> buildNames = new List<string>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<Scene> loaded = new List<Scene>();
        internal static Scene active, buildingScene;
        internal static Scene dontDestroyScene = new Scene { handle = -1, sceneName = "DontDestroyOnLoad", index = -1 };
        static int nextHandle = 1;
        class Load { public string name; public LoadSceneMode mode; public AsyncOperation op; }
        static readonly List<Load> pending = new List<Load>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void Reset() { loaded.Clear(); pending.Clear(); active = buildingScene = default(Scene); }

        public static int sceneCount { get { return loaded.Count; } }
        public static int sceneCountInBuildSettings { get { return buildNames.Count; } }
        public static Scene GetActiveScene() { return active; }
        // as in Unity, an invalid scene (GetSceneByBuildIndex of one not loaded yet) throws
        public static bool SetActiveScene(Scene s)
        {
            if (!s.IsValid()) throw new ArgumentException("SceneManager.SetActiveScene failed; invalid scene");
            if (!s.isLoaded) return false;
            active = s;
            return true;
        }
        public static Scene GetSceneByBuildIndex(int i) { return loaded.FirstOrDefault(s => s.index == i); }
        public static Scene GetSceneByName(string n) { return loaded.FirstOrDefault(s => s.sceneName == n); }
        public static Scene GetSceneAt(int i) { return loaded[i]; }

        /// <summary>
        /// A build index out of range yields the name Scene plus the number, which loads an empty
        /// scene when no builder is registered under it, where Unity logs an error and loads
        /// nothing.
        /// </summary>
        static string NameOf(int i) { return i >= 0 && i < buildNames.Count ? buildNames[i] : "Scene" + i; }
        public static void LoadScene(string n) { LoadScene(n, LoadSceneMode.Single); }
        public static void LoadScene(int i) { LoadScene(NameOf(i), LoadSceneMode.Single); }
        public static void LoadScene(int i, LoadSceneMode mode) { LoadScene(NameOf(i), mode); }
        public static void LoadScene(string n, LoadSceneMode mode) { pending.Add(new Load { name = n, mode = mode }); }
        public static AsyncOperation LoadSceneAsync(int i) { return LoadSceneAsync(NameOf(i), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string n) { return LoadSceneAsync(n, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int i, LoadSceneMode mode) { return LoadSceneAsync(NameOf(i), mode); }
        public static AsyncOperation LoadSceneAsync(string n, LoadSceneMode mode)
        {
            Load l = new Load { name = n, mode = mode, op = new AsyncOperation() };
            pending.Add(l);
            return l.op;
        }
        public static AsyncOperation UnloadSceneAsync(int i) { return UnloadSceneAsync(GetSceneByBuildIndex(i)); }
        public static AsyncOperation UnloadSceneAsync(string n) { return UnloadSceneAsync(GetSceneByName(n)); }
        /// <summary>
        /// Unloads at once and returns an operation already done, with its completed event fired,
        /// where Unity finishes unloading in a later frame.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene s)
        {
            AsyncOperation op = new AsyncOperation();
            Unload(s);
            op.Finish();
            return op;
        }
        static void Unload(Scene s)
        {
            foreach (GameObject g in s.GetRootGameObjects()) EngineHost.DestroyNow(g);
            loaded.Remove(s);
            if (active == s) active = loaded.FirstOrDefault();
        }

        internal static void ProcessLoads()
        {
            while (pending.Count > 0)
            {
                Load l = pending[0]; pending.RemoveAt(0);
                if (l.mode == LoadSceneMode.Single)
                    foreach (Scene s in loaded.ToList()) Unload(s);
                // A name with no builder still loads, as an empty scene with build index -1, after
                // Single mode has unloaded the previous scenes; Unity refuses a scene that is not
                // in the build settings.
                Scene scene = new Scene { handle = nextHandle++, sceneName = l.name, index = buildNames.IndexOf(l.name) };
                loaded.Add(scene);
                if (l.mode == LoadSceneMode.Single || !active.IsValid()) active = scene;
                Time.levelLoadTime = Time.time;
                Action build;
                Scene before = buildingScene;
                buildingScene = scene;
                try { if (builders.TryGetValue(l.name, out build)) EngineHost.Build(build); }
                finally { buildingScene = before; }
                l.op?.Finish();
                sceneLoaded?.Invoke(scene, l.mode);
            }
        }
    }
}
