// Stand-in for Unity's engine services: Time, Debug, Application, PlayerPrefs, Screen, Input, Camera,
// SceneManager, GUIUtility, yield instructions and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Host.Write(LogType.Log, message);
        public static void Log(object message, Object context) => Host.Write(LogType.Log, message);
        public static void LogWarning(object message) => Host.Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Host.Write(LogType.Warning, message);
        public static void LogError(object message) => Host.Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Host.Write(LogType.Error, message);
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        public static RuntimePlatform platform => Host.platform;
        public static SystemLanguage systemLanguage => Host.language;
        public static int targetFrameRate = -1;
        public static string version = "1.0";
        public static string identifier = "com.example.game";
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(Host.DataPath); return Host.DataPath; }
        }
        public static string dataPath => AppContext.BaseDirectory;
        public static void OpenURL(string url)
        {
            Host.OpenedURLs.Add(url);
            Debug.Log("OpenURL: " + url);
        }
        public static void Quit() => Debug.Log("Application.Quit");
    }

    /// <summary>Kept in a file under persistentDataPath, so values last between runs.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('\t');
                        if (i > 0) values[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                    }
                return values;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
        static void Set(string key, string v) { Values[key] = v; Save(); }
        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        internal static void Forget() => values = null;
        public static void SetInt(string key, int v) => Set(key, "i" + v);
        public static void SetString(string key, string v) => Set(key, "s" + v);
        public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : def;
        public static string GetString(string key, string def = "") => Values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : def;
    }

    public static class Screen
    {
        public static int width => Host.screenW;
        public static int height => Host.screenH;
    }

    /// <summary>Mouse button 0 only, set by the host; touchCount is 1 while it is pressed.</summary>
    public static class Input
    {
        internal static Vector3 mousePos;
        internal static bool held;
        internal static int downFrame = -1, upFrame = -1;
        internal static Vector3 pressPos;
        public static Vector3 mousePosition => mousePos;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && downFrame == Time.frameCount;
        public static bool GetMouseButtonUp(int button) => button == 0 && upFrame == Time.frameCount;
        public static int touchCount => held || upFrame == Time.frameCount ? 1 : 0;
    }

    /// <summary>An orthographic camera: Screen, Viewport and World conversions. It renders nothing.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public RenderTexture targetTexture;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize * 2, w = h * aspect;
            var local = new Vector3((p.x / pixelWidth - 0.5f) * w, (p.y / pixelHeight - 0.5f) * h, 0);
            Vector3 world = transform.position + transform.rotation * local;
            world.z = transform.position.z + p.z;
            return world;
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float h = orthographicSize * 2, w = h * aspect;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / w + 0.5f) * pixelWidth, (local.y / h + 0.5f) * pixelHeight, p.z - transform.position.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z));
        /// <summary>The stand-in draws nothing: a render leaves the target blank.</summary>
        public void Render() { }
    }

    public class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;
        internal System.Collections.IEnumerator root;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Loading a scene destroys the objects not kept by DontDestroyOnLoad, at the end of the frame.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.sceneName };
        public static void LoadScene(string name) => Host.RequestScene(name);
        public static void LoadScene(int index) => Host.RequestScene(NameOf(index));
        public static AsyncOperation LoadSceneAsync(string name) => Host.RequestScene(name);
        public static AsyncOperation LoadSceneAsync(int index) => Host.RequestScene(NameOf(index));
        static string NameOf(int index) => index >= 0 && index < Host.BuildScenes.Count ? Host.BuildScenes[index] : "#" + index;
    }
}
