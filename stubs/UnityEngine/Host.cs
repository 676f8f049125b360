// Stand-in for the Unity player loop, with the host API of this stand-in (for tests and examples/Player only):
// run frames, press/move/release the pointer, set platform, screen and language, reset between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOp;

        /// <summary>
        /// Platform, language and screen size are fixed values that only the host setters and Reset
        /// change; Unity reports the real device, screen and system language.
        /// </summary>
        internal static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        internal static SystemLanguage language = SystemLanguage.English;
        internal static int screenW = 1920, screenH = 1080;
        internal static string sceneName = "";

        /// <summary>Where persistentDataPath points; PlayerPrefs live there too.</summary>
        public static string DataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
        /// <summary>The scenes of the build settings, by index.</summary>
        public static List<string> BuildScenes = new List<string>();
        /// <summary>Builders that do the host's part for a scene: they create the objects the scene holds.</summary>
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<string> OpenedURLs = new List<string>();
        public static readonly List<string> Log = new List<string>();
        public static bool Echo = true;
        public static event Action Resetting;
        public static event Action<string> SceneLoaded;

        class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        internal static void Add(GameObject go) => objects.Add(go);
        internal static void Remove(GameObject go) => objects.Remove(go);
        internal static IEnumerable<GameObject> Objects() => objects.ToList();

        internal static void Write(LogType type, object message)
        {
            string line = (type == LogType.Log ? "" : type + ": ") + message;
            Log.Add(line);
            if (Echo) Console.WriteLine(line);
        }

        public static void SetPlatform(RuntimePlatform p) => platform = p;
        public static void SetLanguage(SystemLanguage l) => language = l;
        public static void SetScreen(int width, int height) { screenW = width; screenH = height; }
        public static string ActiveScene => sceneName;

        static partial void ResetUI();
        static partial void ResetAssets();

        /// <summary>Destroys every object (kept ones too), clears time, input, logs, scene builders and the in-memory PlayerPrefs.</summary>
        public static void Reset(bool clearSavedData = true)
        {
            foreach (GameObject go in objects.ToList())
                if (go.transformC.parentT == null) go.DestroyNow();
            objects.Clear();
            destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
            pendingScene = null; pendingOp = null;
            Time.time = Time.unscaledTime = Time.deltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
            sceneName = "";
            Input.held = false; Input.downFrame = Input.upFrame = -1; Input.mousePos = Vector3.zero;
            platform = RuntimePlatform.LinuxPlayer; language = SystemLanguage.English;
            screenW = 1920; screenH = 1080;
            OpenedURLs.Clear(); Log.Clear(); Scenes.Clear(); BuildScenes.Clear();
            GUIUtility.systemCopyBuffer = "";
            if (clearSavedData && Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
            PlayerPrefs.Forget();
            ResetUI();
            ResetAssets();
            Resetting?.Invoke();
        }

        /// <summary>Makes name the active scene at once and runs its builder, as the first scene of a start.</summary>
        public static void StartScene(string name) => LoadNow(name);

        public static void Run(float seconds, float dt = 1 / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
        }

        public static void Frame(float dt = 1 / 60f)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Time.frameCount++;

            var live = Live();
            foreach (MonoBehaviour b in live)
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    object r = CallResult(b, "Start");
                    if (r is IEnumerator e) StartCoroutine(b, e);
                }
            // Physics advances once per frame here and no FixedUpdate message is sent. Unity
            // instead runs FixedUpdate and the physics step on a fixed timestep, zero or more
            // times per frame.
            Physics2D.Step();
            foreach (MonoBehaviour b in live)
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update", null, false);
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour b in Live())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate", null, false);
            RunCoroutines(true);
            foreach (var d in destroyQueue.ToList())
                if (d.at <= Time.time) { destroyQueue.Remove(d); d.obj.DestroyNow(); }
            // A requested scene loads at the end of the frame in which it was requested, and its
            // AsyncOperation is marked done at once. In Unity an asynchronous load may run over
            // several frames.
            if (pendingScene != null)
            {
                string n = pendingScene;
                AsyncOperation op = pendingOp;
                pendingScene = null; pendingOp = null;
                LoadNow(n);
                op.Complete();
            }
        }

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToList())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour b && b.enabledFlag) list.Add(b);
            return list;
        }

        // Pointer input: button 0, in screen pixels.
        public static void Press(Vector2 screenPos)
        {
            Input.mousePos = screenPos;
            Input.held = true;
            Input.downFrame = Time.frameCount + 1;
            Input.pressPos = screenPos;
        }
        public static void Move(Vector2 screenPos) => Input.mousePos = screenPos;
        public static void Release()
        {
            Input.held = false;
            Input.upFrame = Time.frameCount + 1;
        }
        public static void SetMouse(Vector2 screenPos, bool pressed)
        {
            Input.mousePos = screenPos;
            if (pressed && !Input.held) Press(screenPos);
            else if (!pressed && Input.held) Release();
        }
        /// <summary>Press, one frame, release, one frame.</summary>
        public static void Tap(Vector2 screenPos)
        {
            Press(screenPos);
            Frame();
            Release();
            Frame();
        }
        /// <summary>Taps the screen point where the camera sees a world position.</summary>
        public static void TapWorld(Vector3 worldPos) => Tap(Camera.main.WorldToScreenPoint(worldPos));

        // Application messages, sent to every active behaviour.
        public static void Focus(bool focus) => Broadcast("OnApplicationFocus", focus);
        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);
        public static void Quit() => Broadcast("OnApplicationQuit", null);
        static void Broadcast(string message, object arg) { foreach (MonoBehaviour b in Live()) Call(b, message, arg, true); }

        // Scenes.
        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            pendingOp = new AsyncOperation();
            return pendingOp;
        }

        static void LoadNow(string name)
        {
            foreach (GameObject go in objects.ToList())
                if (go.transformC.parentT == null && !go.keep && !go.isAsset && !go.destroyed) go.DestroyNow();
            sceneName = name;
            Write(LogType.Log, "Scene loaded: " + name);
            if (Scenes.TryGetValue(name, out Action build)) build();
            SceneLoaded?.Invoke(name);
        }

        internal static void ScheduleDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.time + t));

        // Messages by name.
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                     .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(t, name)] = m;
        }

        /// <summary>Calls a message; returns whether the behaviour has it. Exceptions are logged, as Unity does.</summary>
        internal static bool Call(Component c, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            object r = Invoke(c, m, arg);
            if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            return true;
        }
        static object CallResult(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            return m == null ? null : Invoke(c, m, null);
        }
        static object Invoke(Component c, MethodInfo m, object arg)
        {
            var ps = m.GetParameters();
            try
            {
                return m.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            }
            catch (TargetInvocationException e)
            {
                // Besides logging the exception, as Unity does, this stub also keeps every script
                // exception in Exceptions, which Unity has no counterpart for.
                Exceptions.Add(e.InnerException);
                Write(LogType.Exception, e.InnerException);
                return null;
            }
        }
        /// <summary>Exceptions thrown by scripts, logged as Unity does and kept for tests to inspect.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // Invoke by name.
        internal static void AddInvoke(MonoBehaviour b, string method, float t, float rate) =>
            invokes.Add(new Invocation { owner = b, method = method, at = Time.time + t, rate = rate });
        internal static void CancelInvoke(MonoBehaviour b, string method) =>
            invokes.RemoveAll(i => i.owner == (object)b && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour b, string method) =>
            invokes.Any(i => i.owner == (object)b && (method == null || i.method == method));
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToList())
            {
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.at > Time.time + 1e-5f || !invokes.Contains(i)) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                if (i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method, null, false);
            }
        }

        // Coroutines.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; coroutines.Remove(co); } }
        internal static void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.Where(c => c.root == routine).ToList()) StopCoroutine(c); }
        internal static void StopCoroutine(MonoBehaviour b, string method)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)b && c.root.GetType().Name.Contains("<" + method + ">")).ToList()) StopCoroutine(c);
        }
        internal static void StopCoroutines(MonoBehaviour b) { foreach (var c in coroutines.Where(c => c.owner == (object)b).ToList()) StopCoroutine(c); }
        internal static void StopCoroutines(GameObject go) { foreach (var c in coroutines.Where(c => c.owner.gameObject == (object)go).ToList()) StopCoroutine(c); }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingOn;
            if (!endOfFrame && !(w is WaitForEndOfFrame) && co.yieldFrame == Time.frameCount) return false;
            switch (w)
            {
                case null: return !endOfFrame;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time + 1e-5f >= co.resumeAt;
                case Coroutine c: return !endOfFrame && c.done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                case CustomYieldInstruction y: return !endOfFrame && !y.keepWaiting;
                default: return !endOfFrame;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { StopCoroutine(co); continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Exceptions.Add(e);
                    Write(LogType.Exception, e);
                    more = false;
                    co.stack.Clear();
                    break;
                }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.waitingOn = y;
                co.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }
    }
}
