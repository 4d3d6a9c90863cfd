// Stand-in for Unity's engine services: Time, Input (fed by the host), PlayerPrefs (kept in a
// file), Application (scene loading through the host's scenes), Resources, Debug, Screen,
// SystemInfo, the yield instructions, and WWW/WWWForm standing in for the ranking server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using StubHost;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal object wait;
        internal int frame;
        internal bool endOfFrame, done;
        internal float resumeAt;
    }
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone => done;
    }

    public static class Time
    {
        public const float FrameTime = 1f / 60;
        // Kept in double, as Unity does, so whole seconds of frames add up to whole seconds.
        static double now, levelStart, real;
        public static float deltaTime { get; private set; }
        public static float time => (float)now;
        public static float timeScale { get; set; } = 1;
        public static float realtimeSinceStartup => (float)real;
        public static float timeSinceLevelLoad => (float)(now - levelStart);
        internal static void Advance()
        {
            // Every frame is a fixed sixtieth of a second times timeScale, where Unity's deltaTime
            // is the measured time of the last frame.
            deltaTime = FrameTime * timeScale;
            now += timeScale / 60.0;
            // Real time also steps by a sixtieth per frame instead of following the clock, unlike
            // Unity's realtimeSinceStartup.
            real += 1 / 60.0;
        }
        internal static void LevelLoaded() => levelStart = now;
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public static class Input
    {
        static readonly HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        static bool mouseDown, mouseUp, mouseHeld;
        static Touch[] touchList = new Touch[0];
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetKeyUp(string name) => up.Contains(name);
        /// <summary>
        /// Only button 0 is tracked, so the right and middle buttons always read false here, where
        /// Unity reports them.
        /// </summary>
        public static bool GetMouseButton(int b) => b == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int b) => b == 0 && mouseDown;
        public static bool GetMouseButtonUp(int b) => b == 0 && mouseUp;
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int i) => touchList[i];
        public static Touch[] touches => touchList.ToArray();

        // ---- fed by the host for the coming frame ----
        public static void KeyDown(string name) => down.Add(name);
        public static void KeyUp(string name) => up.Add(name);
        /// <summary>The primary pointer (mouse and finger 0) pressed, held or released at a screen point.</summary>
        public static void Pointer(Vector2 at, TouchPhase phase)
        {
            var last = touchList.Length > 0 ? touchList[0].position : at;
            mousePosition = at;
            mouseDown = phase == TouchPhase.Began;
            mouseUp = phase == TouchPhase.Ended;
            mouseHeld = phase != TouchPhase.Ended;
            touchList = new[] { new Touch { fingerId = 0, position = at, deltaPosition = at - last, phase = phase } };
        }
        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            mouseDown = mouseUp = false;
            touchList = touchList.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToArray();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        /// <summary>The file that keeps the prefs between starts; PLAYERPREFS_FILE names another.</summary>
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Environment.CurrentDirectory, "playerprefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                            : p.Value.TryGetInt32(out int i) && !p.Value.GetRawText().Contains('.') ? i : (object)p.Value.GetSingle();
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
        /// <summary>What the prefs hold now, for the host to show.</summary>
        public static IReadOnlyDictionary<string, object> All => Values;
    }

    public enum RuntimePlatform { OSXEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Japanese }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        /// <summary>A desktop player: the game's editor-only and phone-only branches stay off.</summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Always English, where Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// The working directory, where Unity gives a folder of the application's own.
        /// </summary>
        public static string persistentDataPath => Environment.CurrentDirectory;
        public static int loadedLevel => Engine.LoadedIndex;
        public static string loadedLevelName => Engine.LoadedScene;
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestLoad(name);
        public static AsyncOperation LoadLevelAsync(int index) => Engine.RequestLoad(index);
        /// <summary>
        /// Only logged: unlike Unity, no browser is opened.
        /// </summary>
        public static void OpenURL(string url) => Engine.Output($"[open url] {url}");
        /// <summary>
        /// Only logged: unlike Unity, no image file is written.
        /// </summary>
        public static void CaptureScreenshot(string filename) => Engine.Output($"[screenshot] {filename}");
    }

    public static class Resources
    {
        /// <summary>A registered prefab or asset, else a text file under the part's Resources as a TextAsset, else a blank placeholder.</summary>
        public static Object Load(string path) => Load(path, null);
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (Engine.resources.TryGetValue(path, out var o) && (type == null || type.IsInstanceOfType(o))) return o;
            if ((type == null || type == typeof(TextAsset)) && Engine.ResourcesPath != null)
            {
                var dir = Path.GetDirectoryName(Path.Combine(Engine.ResourcesPath, path));
                var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            // For a path with no asset Unity's Resources.Load returns null, but this stub makes a
            // blank object of the asked type, registers it under the path and returns it.
            var blank = (Object)Activator.CreateInstance(type == null || type == typeof(Object) ? typeof(GameObject) : type, true);
            blank.name = Path.GetFileName(path);
            return Engine.Asset(path, blank);
        }
    }

    public class TextAsset : Object
    {
        readonly string content;
        internal TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text => content;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Output("[error] " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 960 by 640 screen, where Unity reports the real window size.
        /// </summary>
        public static int width => 960;
        public static int height => 640;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "stand-in device";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public static class Cursor { public static bool visible { get; set; } = true; }
    public static class Gizmos
    {
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }
    /// <summary>Stand-in for the phone's busy indicator: nothing is shown.</summary>
    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    /// <summary>Stand-in for the ranking server's request: the posted fields are logged and it completes with no body.</summary>
    public sealed class WWW : AsyncOperation
    {
        public WWW(string url, WWWForm form)
        {
            Engine.Output($"[post] {url} " + string.Join("&", form.fields.Select(f => f.Key + "=" + f.Value)));
            done = true;
        }
        public string text => "";
    }
}
