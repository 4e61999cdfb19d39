// Part of the stand-in for the game engine: its player loop (frames, messages, coroutines, deferred
// destruction, scene switching) and time, driven by the host through the Engine class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame advances time by exactly this amount times timeScale, and FixedUpdate plus
        /// one physics step run once per frame while timeScale &gt; 0. In Unity, frame length
        /// varies, and FixedUpdate can run zero or several times in one frame.
        /// </summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<GameObject> pendingWake = new List<GameObject>();
        static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly SceneData ddolScene = new SceneData("DontDestroyOnLoad", -1), prefabScene = new SceneData("", -1);
        internal static SceneData activeScene = new SceneData("", -1);
        static bool inFrame, inBuilder, sceneLoaded;
        static int pendingSwitch = -1, asyncIndex, asyncStage;
        static AsyncOperation asyncOp;
        internal static int frameCount;

        // Objects made by a scene builder or by the host outside a frame wake at the next flush (end of the builder,
        // start of the next frame). Instantiate defers only in a builder or before the first scene is loaded, so
        // clones made by scripts run from the host (a button press) wake at once, as the scripts expect.
        internal static bool Deferring => inBuilder || !inFrame;
        internal static bool DeferClones => inBuilder || (!inFrame && !sceneLoaded);

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        public static GameObject CreatePrefab(string name) => new GameObject(name, prefabScene, false);

        public static void Frame()
        {
            inFrame = true;
            try
            {
                Flush();
                behaviours.RemoveAll(b => b._destroyed);
                frameCount++;
                Time._frameDelta = FrameTime * Time.timeScale;
                Time._time += Time._frameDelta;
                RunStarts();
                if (Time.timeScale > 0)
                {
                    Time._inFixed = true;
                    try { Pass("FixedUpdate"); Physics.Step(); }
                    finally { Time._inFixed = false; }
                }
                Pass("Update");
                RunCoroutines();
                ProcessDestroys();
                AdvanceLoading();
            }
            finally
            {
                inFrame = false;
                Input.EndFrame();
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(Math.Round(seconds / (double)FrameTime, 4));
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (Behaviour b in behaviours.ToArray()) if (b._live) Send(b, "OnApplicationPause", paused);
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (g.transform._parent is null) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); pendingWake.Clear(); pendingStart.Clear();
            pendingDestroy.Clear(); coroutines.Clear(); scenes.Clear();
            pendingSwitch = -1; asyncOp = null; sceneLoaded = inBuilder = false;
            activeScene = new SceneData("", -1);
            frameCount = 0;
            Time.timeScale = 1f; Time._time = 0; Time._frameDelta = 0;
            AudioListener.volume = 1f;
            Input.ClearAll();
            PlayerPrefs.Drop();
            Physics.Clear();
        }

        public static IEnumerable<GameObject> RootObjects() =>
            objects.Where(g => !g._destroyed && g.transform._parent is null && IsLoaded(g)).ToArray();

        // Objects active in a loaded scene, as Find*, Camera.main and physics see them.
        internal static GameObject[] Live() => objects.Where(g => !g._destroyed && g.activeInHierarchy && IsLoaded(g)).ToArray();
        internal static bool IsLoaded(GameObject go) { SceneData s = go.transform.root.gameObject._scene; return s == activeScene || s == ddolScene; }
        static bool InPrefab(GameObject go) => go.transform.root.gameObject._scene == prefabScene;

        internal static void Register(GameObject go, bool defer)
        {
            objects.Add(go);
            if (defer) Defer(go);
        }

        internal static void Defer(GameObject go) { go._deferred = true; pendingWake.Add(go); }

        static void Flush()
        {
            while (pendingWake.Count > 0)
            {
                GameObject go = pendingWake[0];
                pendingWake.RemoveAt(0);
                go._deferred = false;
                if (!go._destroyed) Refresh(go, false);
            }
            ProcessDestroys();
        }

        // Brings each behaviour's Awake/OnEnable/OnDisable state in line with its object's state.
        internal static void Refresh(GameObject go, bool recursive)
        {
            bool active = go.activeInHierarchy;
            foreach (Component c in go._components.ToArray())
            {
                if (!active && c is MonoBehaviour mb) StopCoroutines(mb);
                if (c is Behaviour b) RefreshBehaviour(b);
            }
            if (recursive) foreach (Transform child in go.transform._children.ToArray()) Refresh(child.gameObject, true);
        }

        static bool Eligible(GameObject go) => !go._destroyed && !go._deferred && go.activeInHierarchy && !InPrefab(go);

        internal static void RefreshBehaviour(Behaviour b)
        {
            if (b._destroyed) return;
            if (!b._awoken && Eligible(b.gameObject)) { b._awoken = true; Send(b, "Awake"); }
            bool live = b._awoken && b.enabled && !b._destroyed && Eligible(b.gameObject);
            if (live && !b._live)
            {
                b._live = true;
                if (!b._started && !b._startQueued) { b._startQueued = true; pendingStart.Add(b); }
                Send(b, "OnEnable");
            }
            else if (!live && b._live)
            {
                b._live = false;
                Send(b, "OnDisable");
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Messages are found by name on the most derived declaration, public or not.
        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (x.Name == name && x.GetParameters().Length <= 1 && !x.ContainsGenericParameters) { m = x; break; }
            return methods[(type, name)] = m;
        }

        internal static object Send(Behaviour b, string name, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1 && !ps[0].ParameterType.IsInstanceOfType(arg)) return null;
            try { return m.Invoke(b, ps.Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Log(e.InnerException ?? e); return null; }
        }

        // As in the engine, an exception in a script is logged and the loop goes on.
        static void Log(Exception e) => Console.Error.WriteLine($"{e.GetType().Name}: {e.Message}\n{e.StackTrace}");

        static void Pass(string name)
        {
            foreach (Behaviour b in behaviours.ToArray()) if (b._live && b._started) Send(b, name);
        }

        static void RunStarts()
        {
            Behaviour[] list = pendingStart.ToArray();
            pendingStart.Clear();
            foreach (Behaviour b in list)
            {
                b._startQueued = false;
                if (!b._live || b._started) continue;
                b._started = true;
                if (Send(b, "Start") is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner._destroyed || !owner.gameObject.activeInHierarchy || InPrefab(owner.gameObject))
            {
                Console.Error.WriteLine($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Log(e); more = false; }
            if (!more) { c.done = true; return; }
            c.wait = c.routine.Current;
            c.yieldFrame = frameCount;
            if (c.wait is WaitForSeconds w) c.resumeAt = Time._time + w.seconds;
        }

        static bool Ready(Coroutine c)
        {
            if (frameCount <= c.yieldFrame) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time._time >= c.resumeAt - 1e-5;
                case WaitUntil u: return u.predicate();
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner._destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines) if (ReferenceEquals(c.owner, mb)) c.done = true;
        }

        internal static void QueueDestroy(Object o)
        {
            if (o is not null && !o._destroyed && !pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        static void Subtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform._children) Subtree(child.gameObject, list);
        }

        /// <summary>
        /// Destroyed behaviours get OnDisable but never OnDestroy here, unlike Unity, which sends
        /// OnDestroy to scripts whose Awake has run.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o._destroyed) return;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                Subtree(go, all);
                foreach (GameObject g in all)
                    foreach (Component c in g._components.ToArray())
                        if (c is Behaviour b && b._live) { b._live = false; Send(b, "OnDisable"); }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g._components)
                    {
                        c._destroyed = true;
                        if (c is MonoBehaviour mb) StopCoroutines(mb);
                    }
                    g._destroyed = true;
                    objects.Remove(g);
                }
                go.transform._parent?._children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                if (c is Behaviour b && b._live) { b._live = false; Send(b, "OnDisable"); }
                if (c is MonoBehaviour mb) StopCoroutines(mb);
                c._destroyed = true;
                c.gameObject._components.Remove(c);
            }
            else o._destroyed = true;
        }

        static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        static bool CheckScene(int index, string label)
        {
            if (index >= 0 && index < scenes.Count) return true;
            Console.Error.WriteLine($"Scene '{label}' couldn't be loaded because it has not been added to the build settings");
            return false;
        }

        internal static void LoadScene(string name) { int i = SceneIndex(name); if (CheckScene(i, name)) pendingSwitch = i; }
        internal static void LoadScene(int index) { if (CheckScene(index, index.ToString())) pendingSwitch = index; }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            int i = SceneIndex(name);
            if (!CheckScene(i, name)) return null;
            // Only one async load is tracked: a second call replaces asyncOp, so the earlier
            // operation never reaches isDone. Unity instead queues async loads and completes each
            // one.
            asyncOp = new AsyncOperation();
            asyncIndex = i;
            asyncStage = 0;
            return asyncOp;
        }

        // An async load reports 0.3, 0.6, then 0.9 over three frames and waits there for allowSceneActivation.
        static void AdvanceLoading()
        {
            if (pendingSwitch >= 0)
            {
                int i = pendingSwitch;
                pendingSwitch = -1;
                Switch(i);
                return;
            }
            if (asyncOp == null) return;
            if (asyncStage < 3) asyncOp._progress = ++asyncStage == 3 ? 0.9f : asyncStage * 0.3f;
            if (asyncStage == 3 && asyncOp.allowSceneActivation)
            {
                AsyncOperation op = asyncOp;
                asyncOp = null;
                Switch(asyncIndex);
                op._progress = 1f;
                op._isDone = true;
            }
        }

        static void Switch(int index)
        {
            foreach (GameObject g in objects.ToArray())
                if (!g._destroyed && g.transform._parent is null && g._scene != ddolScene && g._scene != prefabScene) DestroyNow(g);
            activeScene = new SceneData(scenes[index].name, index);
            sceneLoaded = true;
            inBuilder = true;
            try { scenes[index].build?.Invoke(); }
            finally { inBuilder = false; }
            Flush();
        }
    }

    public static class Time
    {
        internal static double _time;
        internal static float _frameDelta;
        internal static bool _inFixed;
        public static float deltaTime => _inFixed ? fixedDeltaTime : _frameDelta;
        /// <summary>
        /// Here this is fixed at FrameTime and read-only, whereas Unity lets scripts set
        /// Time.fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => Engine.FrameTime;
        public static float timeScale { get; set; } = 1f;
    }
}
