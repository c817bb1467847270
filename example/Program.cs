// The host: does Unity's part for the game's scripts. Builds the build list, loads scene 0 and runs
// frames while reading one command a line from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Host.Start();
            string line;
            while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
            {
                Host.Command(line);
            }
        }
    }

    public static class Host
    {
        /// <summary>Registers the build list and loads scene 0.</summary>
        public static void Start()
        {
            Engine.Reset();
            PlayerPrefs.Reload();
            Scenes.Register();
            SceneManager.LoadNow(0);
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static void Hold(Action<bool> set, string[] args)
        {
            set(true);
            if (args.Length > 2) Engine.Run(Number(args[2])); else Engine.Step();
            set(false);
        }

        static GameObject Named(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) Console.WriteLine("nothing active is named " + name);
            return go;
        }

        public static void Command(string line)
        {
            string[] args = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0 || args[0].StartsWith("#")) return;
            Console.WriteLine("> " + line.Trim());
            string rest = string.Join(" ", args.Skip(1));
            switch (args[0])
            {
                case "wait":
                    Engine.Run(Number(args[1]));
                    break;
                case "key":
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), args[1]);
                    Hold(down => Input.SetKey(key, down), args);
                    break;
                case "mouse":
                    int button = int.Parse(args[1]);
                    Hold(down => Input.SetMouseButton(button, down), args);
                    break;
                case "look":
                    Input.SetMouseMotion(Number(args[1]), Number(args[2]));
                    Engine.Step();
                    break;
                case "click":
                    Button b = Named(rest)?.GetComponent<Button>();
                    if (b != null && !b.Click()) Console.WriteLine(rest + " is not interactable");
                    break;
                case "hover":
                    Named(rest)?.GetComponent<Pointer>()?.enter.Invoke();
                    break;
                case "leave":
                    Named(rest)?.GetComponent<Pointer>()?.exit.Invoke();
                    break;
                case "slide":
                    string sliderName = string.Join(" ", args.Skip(1).Take(args.Length - 2));
                    Slider s = Named(sliderName)?.GetComponent<Slider>();
                    if (s != null) s.value = Number(args[args.Length - 1]);
                    break;
                case "screen":
                    Console.Write(Screen());
                    break;
                default:
                    Console.WriteLine("unknown command: " + args[0]);
                    break;
            }
        }

        static string F(float f) { return f.ToString("0.00", CultureInfo.InvariantCulture); }

        /// <summary>What the screen shows: each active UI element, and each active object with a renderer, light or camera.</summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("== " + SceneManager.GetActiveScene().name + " ==");
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) Print(root, sb);
            return sb.ToString();
        }

        static void Print(GameObject go, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            StringBuilder parts = new StringBuilder();
            bool ui = go.transform is RectTransform;
            if (go.GetComponent<Text>() is Text t) parts.Append(" text \"" + t.text + "\"");
            if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI tmp) parts.Append(" text \"" + tmp.text + "\"");
            if (go.GetComponent<Image>() is Image img)
            {
                parts.Append(" fill " + F(img.fillAmount) + " alpha " + F(img.color.a));
                if (img.sprite != null) parts.Append(" sprite " + img.sprite.name);
            }
            if (go.GetComponent<Slider>() is Slider s) parts.Append(" value " + F(s.value));
            if (go.GetComponent<Button>() is Button b) parts.Append(" interactable " + (b.interactable ? "yes" : "no"));
            if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sr) parts.Append(" alpha " + F(sr.color.a));
            bool world = !ui && (go.GetComponent<Renderer>() != null || go.GetComponent<Light>() != null || go.GetComponent<Camera>() != null);
            if (world) parts.Append(" at " + go.transform.position + " facing " + go.transform.forward);
            if (go.GetComponent<Renderer>() is Renderer r && r.sharedMaterial != null && !(r is SpriteRenderer)) parts.Append(" material " + r.sharedMaterial.name);
            if (go.GetComponent<Light>() is Light l) parts.Append(" light " + F(l.intensity));
            if (go.transform.localScale != Vector3.one) parts.Append(" scale " + go.transform.localScale);
            if (parts.Length > 0 && (ui || world)) sb.AppendLine(go.name + ":" + parts);
            foreach (Transform child in go.transform) Print(child.gameObject, sb);
        }
    }
}
