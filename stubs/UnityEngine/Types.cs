// Stand-in for Unity's value types and static services (math, random, time, screen, debug, GUI,
// PlayerPrefs, Application, Resources) and its plain components (sprites, sound, animator):
// only the members that src/ and host/ call. No renderer and no sound device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static Vector2 up { get { return new Vector2(0, 1); } }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Quaternion
    {
        /// <summary>
        /// This identity is the default struct, with no fields, unlike Unity's (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        // The maximum is excluded for ints and included for floats, as in Unity.
        public static int Range(int min, int max) { return min >= max ? min : random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static float value { get { return (float)random.NextDouble(); } }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size, not the real screen or window size that Unity reports.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static int sleepTimeout;
    }

    public static class Debug
    {
        /// <summary>
        /// Messages are dropped and no line is drawn, where Unity writes to its console and log.
        /// </summary>
        public static void Log(object message) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class GUI
    {
        /// <summary>
        /// Nothing is drawn and the position is ignored; the text is only collected in
        /// Engine.guiLabels.
        /// </summary>
        public static void Label(Rect position, string text) { Engine.guiLabels.Add(text); }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.CurrentDirectory, "save");
        /// <summary>
        /// Unlike Unity's read-only path, this one is a save folder under the current directory,
        /// created on each read. It can be set, which also makes PlayerPrefs reread its file.
        /// </summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; PlayerPrefs.Reload(); }
        }
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        /// <summary>
        /// Prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
    }

    // Kept in a file under persistentDataPath, so they last between runs.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Reload() { values = null; }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return values;
            }
        }
        /// <summary>
        /// The whole file is rewritten on every SetString and DeleteAll, while Unity writes its
        /// prefs when the application quits or PlayerPrefs.Save is called.
        /// </summary>
        static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }

        public static string GetString(string key) { return Values.TryGetValue(key, out var v) ? v : ""; }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    // The data tables load from Resources/Data/<name>.txt beside the build: the first line names
    // the ScriptableObject class, the second its Param fields, then one row a line (tab-separated;
    // a blank cell is 0 or ""). Everything else (sprites, sounds, animators) is absent: null.
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return loaded[path] = File.Exists(file) ? ReadTable(File.ReadAllLines(file)) : null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        public static Object Load(string path, Type type) { var o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
        /// <summary>
        /// Always empty, unlike Unity, which returns every matching asset under the path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

        static Object ReadTable(string[] lines)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(lines[0].Trim())).First(t => t != null);
            var table = (ScriptableObject)Activator.CreateInstance(type);
            var listField = type.GetField("param");
            var list = (System.Collections.IList)listField.GetValue(table);
            var rowType = listField.FieldType.GetGenericArguments()[0];
            var fields = lines[1].Split('\t').Select(n => rowType.GetField(n.Trim())).ToArray();
            foreach (var line in lines.Skip(2))
            {
                var row = Activator.CreateInstance(rowType);
                var cells = line.Split('\t');
                for (int i = 0; i < fields.Length; i++)
                {
                    string cell = i < cells.Length ? cells[i].Trim() : "";
                    var ft = fields[i].FieldType;
                    object value = ft == typeof(string) ? cell
                        : cell.Length == 0 ? Activator.CreateInstance(ft)
                        : Convert.ChangeType(cell, ft, CultureInfo.InvariantCulture);
                    fields[i].SetValue(row, value);
                }
                list.Add(row);
            }
            return table;
        }
    }

    public class SerializeField : Attribute { }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    // A player with no sound device.
    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying becomes true whenever a clip is set and never turns false again, since no
        /// sound plays to an end.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
