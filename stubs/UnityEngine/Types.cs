// Stand-in for the Unity engine: value types, enums and the small static services (Debug,
// Screen, Application, PlayerPrefs, Input and the device location, Resources).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        /// <summary>
        /// Compares exactly; Unity treats vectors within a tiny distance of each other as equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector2 v && v == this; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    /// <summary>A rotation, kept as the Euler angles it was made from; nothing is rotated.</summary>
    [Serializable]
    public struct Quaternion
    {
        float x, y, z;
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { x = x, y = y, z = z }; }
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        /// <summary>
        /// Compares each channel exactly; Unity's Color equality allows a tiny difference.
        /// </summary>
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y) { return !(x == y); }
        public override bool Equals(object o) { return o is Color c && c == this; }
        public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
    }

    [Serializable]
    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    [Serializable]
    public struct Rect
    {
        float xMin, yMin, w, h;
        public Rect(float x, float y, float width, float height) { xMin = x; yMin = y; w = width; h = height; }
        public float width { get { return w; } }
        public float height { get { return h; } }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public enum KeyCode { Escape = 27 }
    public enum RuntimePlatform { Android = 11 }
    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }
    public enum TouchScreenKeyboardType { NamePhonePad = 5 }
    public enum TextAnchor { MiddleLeft = 3, MiddleRight = 5 }

    public static class Debug
    {
        internal static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message)
        {
            EngineHost.errors.Add(message?.ToString());
            Console.Error.WriteLine(message);
        }

        internal static void LogException(Exception e) { LogError(e.ToString()); }
    }

    /// <summary>Thrown where a destroyed object is used, as Unity does.</summary>
    public class MissingReferenceException : SystemException
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public static class Screen
    {
        public static int width { get { return EngineHost.screenWidth; } }
        public static int height { get { return EngineHost.screenHeight; } }
    }

    public static class Application
    {
        /// <summary>The folder the host set (EngineHost.persistentDataPath).</summary>
        public static string persistentDataPath { get { return EngineHost.persistentDataPath; } }
        /// <summary>The stand-in is the phone.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static void Quit() { EngineHost.quitRequested = true; }
    }

    /// <summary>Strings in one file under persistentDataPath, written through on each change.</summary>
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
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(values)); }

        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static string GetString(string key) { return Values.TryGetValue(key, out var v) ? v : ""; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
    }

    public struct LocationInfo
    {
        internal float lat, lon;
        public float latitude { get { return lat; } }
        public float longitude { get { return lon; } }
    }

    /// <summary>The device's location service: Start makes it Running at the position the host gave, Failed when it gave none.</summary>
    public class LocationService
    {
        LocationServiceStatus current = LocationServiceStatus.Stopped;
        LocationInfo last;

        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters)
        {
            // Both arguments are ignored and the status is set at once; in Unity it stays
            // Initializing for a while before it becomes Running or Failed.
            current = EngineHost.locationEnabled ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
            last = new LocationInfo { lat = EngineHost.latitude, lon = EngineHost.longitude };
        }

        public LocationServiceStatus status { get { return current; } }
        public LocationInfo lastData { get { return last; } }
    }

    public static class Input
    {
        public static LocationService location { get; internal set; } = new LocationService();
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 can ever report a press; Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && EngineHost.mouseDown; }
        /// <summary>
        /// Only "Fire1" can ever report a press; Unity reports any button set up in its input
        /// settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && EngineHost.mouseDown; }
        public static Vector3 mousePosition { get { return EngineHost.mouse; } }
        /// <summary>
        /// A held mouse button counts as one touch; Unity counts only touches on the screen.
        /// </summary>
        public static int touchCount { get { return EngineHost.mouseHeld ? 1 : 0; } }
    }

    public static class Resources
    {
        public static Object Load(string path) { return EngineHost.LoadResource(path); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object obj = EngineHost.LoadResource(path);
            return systemTypeInstance.IsInstanceOfType(obj) ? obj : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
    }
}
