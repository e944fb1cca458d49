// A stand-in for Unity's runtime services: time, input, physics queries, PlayerPrefs, and the parts that draw or play,
// kept as plain values here (materials, animators, particles, rigidbodies, audio, camera).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum KeyCode { None, Escape }

    // What the host pressed this frame; the host sets it before each step.
    public static class Input
    {
        public static bool anyKeyDown { get; set; }
        public static Vector3 mousePosition { get; set; }
        public static bool mouseHeld, mouseDown, mouseUp;
        public static KeyCode keyUp;
        /// <summary>
        /// Only button 0 can ever report as pressed in this stub, unlike Unity, which also tracks
        /// the other mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyUp(KeyCode key) => key == keyUp;
    }

    public static class LayerMask
    {
        static List<string> names = new List<string> { "Default" };

        /// <summary>
        /// A name that is not defined is added and given the next index here, unlike Unity, which
        /// returns -1 for it.
        /// </summary>
        public static int NameToLayer(string name)
        {
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }

        public static int GetMask(params string[] layers) => layers.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Collision { }

    public static class Physics
    {
        // Boxes that overlap the query box, each collider an axis-aligned box from its position, size and scale.
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            // The orientation argument is ignored, so every box is treated as axis-aligned, unlike
            // Unity, which rotates the query box by it.
            return Engine.Live().Where(go => (layerMask & 1 << go.layer) != 0)
                .SelectMany(go => go.components.OfType<BoxCollider>()).Where(c => c.enabled && Overlaps(c, center, halfExtents)).ToArray();
        }

        static bool Overlaps(BoxCollider c, Vector3 center, Vector3 half)
        {
            Vector3 d = c.transform.position - center, h = Vector3.Scale(c.size, c.transform.lossyScale) / 2;
            return Mathf.Abs(d.x) < h.x + half.x && Mathf.Abs(d.y) < h.y + half.y && Mathf.Abs(d.z) < h.z + half.z;
        }
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112 }

    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public RigidbodyConstraints constraints;
        public bool useGravity;
        public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
        /// <summary>
        /// The position is ignored and no spin results, whereas Unity would also add torque when
        /// the position is off the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { velocity += force; }
    }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Texture : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color;
        internal Renderer owner;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetColor(string property, Color c) { colors[property] = c; }
        public Color GetColor(string property) => colors[property];
        public void SetTexture(string property, Texture t) { textures[property] = t; }
        public Texture GetTexture(string property) => textures.GetValueOrDefault(property);

        internal Material Copy()
        {
            var m = (Material)MemberwiseClone();
            m.colors = new Dictionary<string, Color>(colors);
            m.textures = new Dictionary<string, Texture>(textures);
            return m;
        }
    }

    public class Renderer : Component
    {
        Material shared = new Material();

        // Like Unity, the first use gives this renderer a material of its own.
        public Material material
        {
            get
            {
                if (shared.owner != this) { shared = shared.Copy(); shared.owner = this; }
                return shared;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Vector2 size;
        public Color color;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 10, aspect = 9f / 16f;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
    }

    public static class Resources
    {
        // The game's art and sounds are not in the repo: each load gives a blank placeholder named after its path.
        public static T Load<T>(string path) where T : Object, new() => new T { name = path.Split('/').Last() };
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        public static int sleepTimeout = -2;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        /// <summary>
        /// This is always the desktop player here, so branches that need Android never run.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }

    public class AndroidJavaObject
    {
        /// <summary>
        /// This returns the default value for T, and no Java call is made.
        /// </summary>
        public T Call<T>(string method, params object[] args) => default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string field) => default;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    // Ints kept in memory, read from a key=value file at first use and written back by Save().
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> data;
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

        static Dictionary<string, int> Data
        {
            get
            {
                if (data == null)
                {
                    data = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                        foreach (var line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
                            data[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
                }
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Data[key] = value; }
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void Save() { File.WriteAllLines(FilePath, Data.Select(p => p.Key + "=" + p.Value)); }
    }
}
