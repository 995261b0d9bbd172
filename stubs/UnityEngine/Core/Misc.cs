// Stand-in for Unity's Application, PlayerPrefs, Debug, Screen, Gizmos and Camera (orthographic view math;
// no drawing). Application.persistentDataPath comes from the environment variable GAME_DATA_PATH, else
// ~/.local/share/coop-platformer; PlayerPrefs persist there in playerprefs.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer = 13 }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "coop-platformer");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Always true here, even outside play, unlike the Unity editor, where it is false until
        /// play starts.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static int targetFrameRate = -1;
        /// <summary>
        /// Quit only sets EngineHost.quitRequested; Unity's player exits.
        /// </summary>
        public static void Quit() { EngineHost.quitRequested = true; }
        /// <summary>
        /// The address is only recorded, never opened as Unity would.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.openedURLs.Add(url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
        internal static void Load()
        {
            values = new Dictionary<string, string>();
            if (System.IO.File.Exists(File))
                foreach (string l in System.IO.File.ReadAllLines(File)) { int i = l.IndexOf('='); if (i > 0) values[l.Substring(0, i)] = l.Substring(i + 1); }
        }
        static string Get(string key) { if (values == null) Load(); string v; return values.TryGetValue(key, out v) ? v : null; }
        static void Set(string key, string v)
        {
            if (values == null) Load();
            values[key] = v;
            // Every set rewrites the whole file, where Unity writes to disk only on Save or at
            // quit.
            Save();
        }
        public static void Save() { if (values != null) System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value)); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        /// <summary>
        /// Values are stored untyped, so a key holding text makes GetInt or GetFloat throw, where
        /// Unity returns the default.
        /// </summary>
        public static int GetInt(string key, int d) { string v = Get(key); return v == null ? d : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float d) { string v = Get(key); return v == null ? d : float.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return Get(key) ?? ""; }
        public static void SetInt(string key, int v) { Set(key, v.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float v) { Set(key, v.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string v) { Set(key, v); }
        public static bool HasKey(string key) { return Get(key) != null; }
        public static void DeleteKey(string key) { if (values == null) Load(); values.Remove(key); Save(); }
        public static void DeleteAll() { values = new Dictionary<string, string>(); Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.log?.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Log(message); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public float depth;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
        public int cullingMask = -1;
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// The math is always orthographic and unrotated: the orthographic flag, fieldOfView and
        /// the camera's rotation are ignored, unlike Unity.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2f * orthographicSize) + 0.5f, w.z - p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z)); }
        public Vector3 WorldToScreenPoint(Vector3 w) { Vector3 v = WorldToViewportPoint(w); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        internal bool InView(Bounds b)
        {
            Vector3 lo = WorldToViewportPoint(b.min), hi = WorldToViewportPoint(b.max);
            return hi.x >= 0f && lo.x <= 1f && hi.y >= 0f && lo.y <= 1f;
        }
    }
}
