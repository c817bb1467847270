// Stand-in for Unity's rendering, audio, light, particle and terrain components and assets: plain
// holders of the members src/ and the host use. There is no renderer or sound device here: audio
// prints one line naming the clip, Gizmos draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.activeInHierarchy && go.CompareTag("MainCamera") && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        /// <summary>A plain pinhole view of 60 degrees on a 1920 by 1080 screen.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float scale = 540f / (float)Math.Tan(30 * Mathf.Deg2Rad);
            if (Math.Abs(local.z) < 1e-5f) return new Vector3(960, 540, local.z);
            return new Vector3(960 + local.x / local.z * scale, 540 + local.y / local.z * scale, local.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class AudioClip : Object
    {
        /// <summary>Host-only: a blank placeholder clip.</summary>
        public static AudioClip Create(string name) { return new AudioClip { name = name }; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>Host-only: what played, in order.</summary>
        public static readonly List<string> Played = new List<string>();

        static void Print(AudioClip c)
        {
            string name = c == null ? "(no clip)" : c.name;
            Played.Add(name);
            Console.WriteLine("[sound] " + name);
        }

        /// <summary>
        /// A null clip is still recorded and printed as "(no clip)", unlike Unity, where no sound
        /// plays.
        /// </summary>
        public void Play() { Print(clip); }
        public void PlayOneShot(AudioClip c) { Print(c); }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; colors = new Dictionary<string, Color>(source.colors); }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : new Color(0, 0, 0, 0); }
        public void SetColor(string property, Color color) { colors[property] = color; }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material sharedMat;
        [NonSerialized] private bool instanced;

        public Material sharedMaterial { get { return sharedMat; } set { sharedMat = value; instanced = false; } }

        /// <summary>The renderer's own instance of its material, made on first read.</summary>
        public Material material
        {
            get
            {
                if (!instanced && sharedMat != null) { sharedMat = new Material(sharedMat) { name = sharedMat.name + " (Instance)" }; instanced = true; }
                return sharedMat;
            }
            set { sharedMat = value; instanced = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Sprite : Object
    {
        /// <summary>Host-only: a blank placeholder sprite.</summary>
        public static Sprite Create(string name) { return new Sprite { name = name }; }
    }

    public class Texture2D : Object
    {
        /// <summary>
        /// Width and height are ignored and no pixels are held, unlike Unity, which makes a texture
        /// of that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Starts stopped and stays playing forever once Play is called, unlike Unity, where
        /// playOnAwake is on by default and a system that doesn't loop stops after its duration.
        /// </summary>
        [NonSerialized] private bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
    }

    public class TerrainLayer : Object
    {
        public Texture2D diffuseTexture;
    }

    public class TerrainData : Object
    {
        float[,,] alphamaps = new float[1, 1, 1];
        public Vector3 size;
        public TerrainLayer[] terrainLayers = new TerrainLayer[0];
        public int alphamapWidth { get { return alphamaps.GetLength(1); } }
        public int alphamapHeight { get { return alphamaps.GetLength(0); } }
        public int alphamapLayers { get { return alphamaps.GetLength(2); } }

        /// <summary>Maps are indexed [y, x, layer].</summary>
        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            float[,,] result = new float[height, width, alphamapLayers];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    for (int l = 0; l < alphamapLayers; l++)
                        result[j, i, l] = alphamaps[y + j, x + i, l];
            return result;
        }

        /// <summary>Plain form: replaces the whole map from (0, 0).</summary>
        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            // Unity accepts any offset inside the map. Here only a whole map written at (0, 0) is
            // accepted. The map is copied, so later edits to the caller's array don't reach the
            // terrain.
            if (x != 0 || y != 0) throw new ArgumentException("this stand-in sets the whole map from (0, 0)");
            alphamaps = (float[,,])map.Clone();
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }

    /// <summary>Draws nothing: there is no renderer here.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        Dictionary<string, float> exposed = new Dictionary<string, float>();
        public AudioMixer(params string[] exposedParameters) { foreach (string p in exposedParameters) exposed[p] = 0; }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) { return exposed.TryGetValue(name, out value); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) Engine.Guard(() => a()); }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in listeners.ToList()) Engine.Guard(() => a(arg)); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite;
        public FillMethod fillMethod = FillMethod.Radial360;
        [SerializeField] private float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Host-only: a click reaches onClick only while the button is active and interactable.</summary>
        public bool Click()
        {
            if (!gameObject.activeInHierarchy || !enabled || !interactable) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        [NonSerialized] public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1f;
        [SerializeField] private float current;

        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
