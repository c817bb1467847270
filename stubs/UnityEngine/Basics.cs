// Stand-in for Unity's Time, Input, Cursor, Application, Debug, PlayerPrefs, SceneManager and the
// inspector attributes: plain implementations of the members src/ and the host call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = 0;
            timeScale = 1f;
        }
    }

    /// <summary>
    /// These members get consecutive values from zero, unlike Unity, where Space is 32 and the
    /// letters follow their character codes. This only matters to code that converts a KeyCode to
    /// or from a number.
    /// </summary>
    public enum KeyCode
    {
        None, Space, Escape, Return, Tab, LeftShift,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static bool[] mouse = new bool[3], mousePressed = new bool[3];
        static float mouseX, mouseY;

        /// <summary>Host-only: holds or releases a key; a key held from now is "down" in the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key)) pressed.Add(key);
            if (!down) held.Remove(key);
        }

        /// <summary>Host-only: holds or releases a mouse button.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (down && !mouse[button]) mousePressed[button] = true;
            mouse[button] = down;
        }

        /// <summary>Host-only: mouse motion for the next frame.</summary>
        public static void SetMouseMotion(float dx, float dy) { mouseX = dx; mouseY = dy; }

        internal static void EndFrame()
        {
            pressed.Clear();
            mousePressed = new bool[3];
            mouseX = mouseY = 0;
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
            mouse = new bool[3];
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static bool GetMouseButton(int button) { return mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return mousePressed[button]; }

        public static float GetAxis(string axis)
        {
            switch (axis)
            {
                case "Mouse X": return mouseX;
                case "Mouse Y": return mouseY;
                // Gives exactly -1, 0 or 1 from A and D only, unlike Unity's default Horizontal
                // and Vertical axes, which also read the arrow keys and ramp toward the target
                // value over several frames. Here W together with S gives 0.
                case "Horizontal": return (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0);
                default: throw new ArgumentException("Input Axis " + axis + " is not setup.");
            }
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>Ends the host's loop.</summary>
        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class Debug
    {
        /// <summary>False, as in a player's build; host-only setter, for a test of development-build code.</summary>
        public static bool isDebugBuild { get; set; }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Keeps its keys in a plain text file in the working directory, one "key&lt;tab&gt;value" a line.</summary>
    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, int>();
            if (File.Exists(FileName))
                foreach (string line in File.ReadAllLines(FileName))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length == 2 && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int v))
                        values[parts[0]] = v;
                }
            return values;
        }

        static void Save()
        {
            File.WriteAllLines(FileName, values.Select(p => p.Key + "\t" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>Host-only: forgets what was read, so the next read comes from the file (a restart).</summary>
        public static void Reload() { values = null; }

        /// <summary>
        /// Each SetInt and DeleteAll rewrites the whole file at once, unlike Unity, which writes to
        /// disk only on PlayerPrefs.Save or when the application quits. Only integer values are
        /// kept, and lines that don't parse are dropped on reading.
        /// </summary>
        public static void SetInt(string key, int value) { Values()[key] = value; Save(); }
        public static int GetInt(string key) { return Values().TryGetValue(key, out int v) ? v : 0; }
        public static void DeleteAll() { Values().Clear(); Save(); }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    /// <summary>
    /// Both ignore their text, unlike Unity, where HeaderAttribute keeps it in header and
    /// TooltipAttribute in tooltip.
    /// </summary>
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class TextAreaAttribute : PropertyAttribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public GameObject[] GetRootGameObjects() { return Engine.SceneObjects().Where(g => g.transform.parent == null).ToArray(); }
    }

    public static class SceneManager
    {
        static List<(string name, Action build)> buildList = new List<(string, Action)>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static int pending = -1;

        /// <summary>Host-only: adds a scene to the build list.</summary>
        public static void AddToBuild(string name, Action builder) { buildList.Add((name, builder)); }
        /// <summary>Host-only: empties the build list.</summary>
        public static void ClearBuild() { buildList.Clear(); }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string name)
        {
            int index = buildList.FindIndex(s => s.name == name);
            if (index < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            else pending = index;
        }

        public static void LoadScene(int index)
        {
            if (index < 0 || index >= buildList.Count) Debug.LogError("Cannot load scene: Invalid scene with build index: " + index);
            else pending = index;
        }

        internal static void Reset()
        {
            active = new Scene { name = "", buildIndex = -1 };
            pending = -1;
        }

        /// <summary>Host-only: a requested load happens at the end of the frame.</summary>
        internal static void RunPendingLoad()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            active = new Scene { name = buildList[index].name, buildIndex = index };
            Debug.Log("Loaded scene " + active.name);
            Engine.LoadScene(buildList[index].build);
        }

        /// <summary>Host-only: loads a scene at once (the start, tests).</summary>
        public static void LoadNow(int index)
        {
            LoadScene(index);
            RunPendingLoad();
        }
    }
}
