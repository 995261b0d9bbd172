// Stand-in for Unity's Input (keys held by the host through EngineHost, virtual axes and buttons from
// ProjectSettings/settings.txt), LayerMask (layer names from the same file) and KeyCode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3,
        Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Semicolon = 59, Equals = 61,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3,
        Joystick2Button0 = 370, Joystick2Button1, Joystick2Button2, Joystick2Button3
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> last = new HashSet<KeyCode>(), now = new HashSet<KeyCode>();
        internal static Vector3 mouse;
        static Dictionary<string, KeyCode[]> axes;

        internal static void Reset() { held.Clear(); last.Clear(); now.Clear(); mouse = Vector3.zero; }
        internal static void NextFrame() { last = now; now = new HashSet<KeyCode>(held); }

        public static bool GetKey(KeyCode k) { return now.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return now.Contains(k) && !last.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return !now.Contains(k) && last.Contains(k); }
        public static bool GetKey(string k) { return GetKey(Parse(k)); }
        public static bool GetKeyDown(string k) { return GetKeyDown(Parse(k)); }
        public static bool GetKeyUp(string k) { return GetKeyUp(Parse(k)); }
        public static bool anyKey { get { return now.Count > 0; } }
        public static bool anyKeyDown { get { return now.Any(k => !last.Contains(k)); } }
        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// An unknown key name gives KeyCode.None, so the string overloads of GetKey return false
        /// here, where Unity throws an ArgumentException; names are matched against the enum member
        /// names, ignoring case.
        /// </summary>
        static KeyCode Parse(string k) { KeyCode c; return Enum.TryParse(k, true, out c) ? c : KeyCode.None; }

        static KeyCode[] Axis(string name)
        {
            if (axes == null) ProjectSettings.Read();
            KeyCode[] a;
            if (!axes.TryGetValue(name, out a)) throw new ArgumentException("Input Axis " + name + " is not setup.");
            return a;
        }
        public static float GetAxisRaw(string name)
        {
            KeyCode[] a = Axis(name);
            return (Side(a, 1, GetKey) ? 1f : 0f) - (Side(a, 0, GetKey) ? 1f : 0f);
        }
        /// <summary>
        /// Returns the raw -1, 0 or 1 at once, with none of the smoothing Unity applies to keyboard
        /// axes.
        /// </summary>
        public static float GetAxis(string name) { return GetAxisRaw(name); }
        public static bool GetButton(string name) { return Side(Axis(name), 1, GetKey); }
        public static bool GetButtonDown(string name) { return Side(Axis(name), 1, GetKeyDown); }
        public static bool GetButtonUp(string name) { return Side(Axis(name), 1, GetKeyUp); }
        // an axis side (0 negative, 1 positive) is its key or, as in Unity's input manager, its alternative key
        static bool Side(KeyCode[] a, int side, Func<KeyCode, bool> test) { return test(a[side]) || a.Length > side + 2 && test(a[side + 2]); }

        internal static class ProjectSettings
        {
            internal static readonly Dictionary<int, string> layers = new Dictionary<int, string>();
            internal static void Read()
            {
                axes = new Dictionary<string, KeyCode[]>();
                string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "settings.txt");
                foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                {
                    string[] w = line.Split(' ');
                    if (w[0] == "layer") layers[int.Parse(w[1])] = string.Join(" ", w.Skip(2));
                    else if (w[0] == "axis") axes[w[1]] = w.Skip(2).Select(Parse).ToArray();
                }
            }
        }
        /// <summary>
        /// Layer names come only from the settings file, so even Unity's built-in names such as
        /// Default are unknown here unless the file lists them.
        /// </summary>
        internal static Dictionary<int, string> Layers { get { if (axes == null) ProjectSettings.Read(); return ProjectSettings.layers; } }
    }

    public struct LayerMask
    {
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
        public static int NameToLayer(string layerName)
        {
            foreach (KeyValuePair<int, string> p in Input.Layers) if (p.Value == layerName) return p.Key;
            return -1;
        }
        public static string LayerToName(int layer) { string n; return Input.Layers.TryGetValue(layer, out n) ? n : ""; }
        public static int GetMask(params string[] names) { return names.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l); }
    }
}
