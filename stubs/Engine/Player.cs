// Stand-in for the Unity player's services to scripts: Time, Input, Screen, Camera, Debug,
// Application, Resources, PlayerPrefs, layers, cursor, materials and the Animator (triggers are
// recorded; a clip is only a length and the event it raises at its end). Input and Screen are fed
// by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0
    }

    public enum SystemLanguage { English, Spanish, Portuguese }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool held, wasHeld, mouseDown, mouseUp;

        public static Vector3 mousePosition { get; private set; }
        public static bool anyKeyDown { get { return down.Count > 0 || mouseDown; } }
        /// <summary>
        /// Only button 0 is ever held or pressed in this stub, whereas Unity also reports the right
        /// and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        internal static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        /// <summary>Host: where the touch (or mouse) is and whether it is held from the next frame on.</summary>
        public static void SetMouse(Vector3 position, bool isHeld)
        {
            mousePosition = position;
            held = isHeld;
        }

        /// <summary>Host: the key goes down in the next frame and up in the one after.</summary>
        public static void PressKey(KeyCode key) { pressed.Add(key); }

        internal static void NextFrame()
        {
            up.Clear(); up.UnionWith(down);
            down.Clear(); down.UnionWith(pressed);
            pressed.Clear();
            mouseDown = held && !wasHeld;
            mouseUp = !held && wasHeld;
            wasHeld = held;
        }

        internal static void Clear()
        {
            pressed.Clear(); down.Clear(); up.Clear();
            held = wasHeld = mouseDown = mouseUp = false;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int newWidth, int newHeight, bool fullscreen)
        {
            width = newWidth;
            height = newHeight;
        }
    }

    /// <summary>An orthographic camera: the view is orthographicSize world units above and below its position.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);

        static Camera mainCamera;

        /// <summary>Kept once found, as Unity keeps it, until it is destroyed, disabled or deactivated.</summary>
        public static Camera main
        {
            get
            {
                // This stub takes the first enabled camera, whereas Unity picks an enabled camera
                // tagged MainCamera.
                if (!mainCamera || !mainCamera.enabled || !mainCamera.gameObject.Live) mainCamera = allCameras.FirstOrDefault();
                return mainCamera;
            }
        }

        float Aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }

        /// <summary>
        /// This stub ignores the camera's rotation and assumes an orthographic view, whereas
        /// Unity's conversion uses the full transform and projection.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 point)
        {
            Vector3 center = transform.position;
            return new Vector3((point.x - center.x) / (2 * orthographicSize * Aspect) + 0.5f,
                (point.y - center.y) / (2 * orthographicSize) + 0.5f, point.z - center.z);
        }

        internal Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float x = (point.x / Screen.width - rect.x) / rect.width - 0.5f, y = (point.y / Screen.height - rect.y) / rect.height - 0.5f;
            return transform.position + new Vector3(x * 2 * orthographicSize * Aspect, y * 2 * orthographicSize, point.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 v = WorldToViewportPoint(point);
            return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { Console.WriteLine("[DrawLine] " + start + " -> " + end + " " + color); }
    }

    /// <summary>
    /// This stub has neither of Unity's progress and isDone members.
    /// </summary>
    public class AsyncOperation
    {
    }

    public static class Application
    {
        static string dataPath;

        public static bool isEditor { get { return false; } }
        /// <summary>
        /// This stub always gives English, whereas Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Environment.GetEnvironmentVariable("JUMPER_DATA")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Jumper");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
        }

        /// <summary>Host: where PlayerPrefs and written files go (tests use a folder of their own).</summary>
        public static void SetPersistentDataPath(string path)
        {
            dataPath = path;
            PlayerPrefs.Reload();
        }

        /// <summary>
        /// This stub only prints, whereas Unity opens the address.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }

        /// <summary>Loads a scene the host registered, at the end of the frame.</summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Engine.pendingScene = levelName;
            return new AsyncOperation();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture2D : Object
    {
        internal byte[] png;

        /// <summary>
        /// This stub gives the raw file bytes read by Resources.Load, or null for a texture made
        /// otherwise, whereas Unity encodes the texture's current pixels.
        /// </summary>
        public byte[] EncodeToPNG() { return png; }
    }

    public class Material : Object
    {
        public Material(string materialName) { name = materialName; }
    }

    /// <summary>Loads from the Resources folder copied beside the build output.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object loaded = null;
            // This stub loads only Texture2D from .png and TextAsset from .txt and gives null for
            // any other type, whereas Unity loads every asset type.
            if (typeof(T) == typeof(Texture2D) && File.Exists(file + ".png"))
                loaded = new Texture2D { name = Path.GetFileName(path), png = File.ReadAllBytes(file + ".png") };
            else if (typeof(T) == typeof(TextAsset) && File.Exists(file + ".txt"))
                loaded = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
            return (T)loaded;
        }
    }

    /// <summary>Kept in a file under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (var line in File.ReadAllLines(FilePath).Where(l => l.Contains('\t')))
                            values[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        /// <summary>
        /// This stub writes on every change, whereas Unity writes prefs on Save or quit.
        /// </summary>
        static void Save() { File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value)); }

        public static void SetInt(string key, int value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        /// <summary>
        /// This stub turns newlines into spaces, whereas Unity stores the string as given.
        /// </summary>
        public static void SetString(string key, string value) { Set(key, value.Replace("\n", " ")); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && int.TryParse(v, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }
    }

    /// <summary>The project's layers, as its settings name them.</summary>
    public struct LayerMask
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>
        {
            { 0, "Default" }, { 5, "UI" }, { 8, "Character" }, { 9, "Platform" }, { 10, "CharacterBody" }
        };

        public static string LayerToName(int layer) { return names.TryGetValue(layer, out var n) ? n : ""; }

        public static int NameToLayer(string layerName) { return names.Where(p => p.Value == layerName).Select(p => p.Key).DefaultIfEmpty(-1).First(); }
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    /// <summary>
    /// Triggers set are recorded in Triggers (newest last) for the host to read. A trigger given a
    /// clip plays it: when the clip ends, its event goes to this object by SendMessage.
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly List<string> Triggers = new List<string>();
        [SerializeField] List<(string trigger, float length, string function, string parameter)> clips = new List<(string, float, string, string)>();
        readonly List<(float end, string function, string parameter)> playing = new List<(float, string, string)>();

        /// <summary>Host: the clip that a trigger plays, its length and the event it raises at its end.</summary>
        public Animator Clip(string trigger, float length, string function, string parameter = null)
        {
            clips.Add((trigger, length, function, parameter));
            return this;
        }

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            foreach (var clip in clips.Where(c => c.trigger == name)) playing.Add((Time.time + clip.length, clip.function, clip.parameter));
        }

        void Update()
        {
            foreach (var ended in playing.Where(p => p.end <= Time.time).ToList())
            {
                playing.Remove(ended);
                gameObject.SendMessage(ended.function, ended.parameter);
            }
        }
    }
}
