// Stand-in of the Unity engine's components, assets and services (physics, animation, sound,
// rendering, input, time, resources, scenes, UI): not Unity. Nothing here renders, plays or
// simulates; each holds its values so that the game's scripts run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class CharacterController : Collider { }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public enum RigidbodyConstraints { FreezeAll = 126 }

    /// <summary>Nothing moves by itself: AddForce only adds to velocity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        /// <summary>
        /// AddForce adds the force itself to velocity and nothing moves the body, unlike Unity,
        /// where the default force mode changes velocity by force times the physics step divided by
        /// mass and the simulation then moves the body.
        /// </summary>
        public void AddForce(Vector3 force) { velocity = velocity + force; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        public int nameHash;
    }

    /// <summary>
    /// Bool parameters; SetBool(p, true) enters "Base Layer.p", SetBool(p, false) returns to
    /// "Base Layer.Wait", Play(s) enters "Base Layer.s"; each change restarts normalizedTime.
    /// </summary>
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        [NonSerialized] internal float normalizedTime;
        [NonSerialized] internal string state = "Base Layer.Wait";
        public float speed = 1;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value)
        {
            if (GetBool(name) == value) return;
            parameters[name] = value;
            // The state changes at once and no controller is consulted, unlike Unity, where
            // SetBool only sets the parameter and the controller's transitions decide the state
            // during the animator's update.
            Enter(value ? name : "Wait");
        }
        public void Play(string stateName) => Enter(stateName);
        void Enter(string stateName)
        {
            state = "Base Layer." + stateName;
            normalizedTime = 0;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = normalizedTime, nameHash = StringToHash(state) };
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Plays nothing; records the clips it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        [NonSerialized] public readonly List<string> played = new List<string>();
        public void PlayOneShot(AudioClip clip) { played.Add(clip?.name); }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing = true;
        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>
        /// This checks neither that the first MainCamera-tagged object has a Camera nor that it is
        /// enabled, unlike Unity, which returns the first enabled Camera so tagged.
        /// </summary>
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Texture : Object { }
    public class RenderTexture : Texture { }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        [NonSerialized] readonly HashSet<string> keywords = new HashSet<string>();
        public Material(string name) { this.name = name; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public void CombineMeshes(CombineInstance[] combine)
        {
            vertices = combine.SelectMany(c => (c.mesh?.vertices ?? new Vector3[0]).Select(v => c.transform.MultiplyPoint(v))).ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public static class Graphics
    {
        /// <summary>The rectangle of the last texture drawn.</summary>
        public static Rect lastDrawn;
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { lastDrawn = screenRect; }
    }

    public enum EventType { Repaint = 7 }

    public class Event
    {
        public EventType type;
        public static Event current;
    }

    public static class RenderSettings
    {
        public static float ambientIntensity = 1;
        public static Color ambientSkyColor = new Color(0.2f, 0.2f, 0.2f, 1);
    }

    public static class Screen
    {
        /// <summary>
        /// These stay at 1920 by 1080 unless the host changes them, unlike Unity, where they report
        /// the actual screen or window size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape = 27, P = 112 }

    /// <summary>What the host set for this frame; Down and Up hold for one frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;

        internal static void NextFrame()
        {
            down.Clear();
            up.Clear();
            keysDown.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Engine.errors++; Console.Error.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static void Quit() { Engine.quit = true; }
    }

    public static class Resources
    {
        /// <summary>
        /// The asset that the host added under the path; else Resources/path.json beside the
        /// program, whose "m_Script" names the ScriptableObject class and whose other fields fill it.
        /// </summary>
        public static Object Load(string path)
        {
            if (Engine.assets.TryGetValue(path, out Object asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            string json = File.ReadAllText(file);
            string script = JsonDocument.Parse(json).RootElement.GetProperty("m_Script").GetString();
            // A file without m_Script, or whose m_Script names no loaded class, throws here
            // instead of giving null as Unity's Resources.Load does when it finds no asset.
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).First(t => t != null);
            var loaded = (Object)JsonSerializer.Deserialize(json, type, new JsonSerializerOptions { IncludeFields = true });
            loaded.name = Path.GetFileName(path);
            Engine.assets[path] = loaded;
            return loaded;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    /// <summary>value stays within [0, maxValue].</summary>
    public class Slider : Behaviour
    {
        float max = 1, current;
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Math.Clamp(value, 0, Math.Max(0, max)); }
    }
}
