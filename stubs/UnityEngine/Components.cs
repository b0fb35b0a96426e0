// Stand-in for Unity's built-in components, assets and services. Nothing is simulated, rendered or
// played: physics keeps only a velocity, sounds and animations are recorded, the device is the console.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Both modes ignore mass here, while Unity divides the velocity change by the body's
            // mass.
            velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
        }

        public void AddExplosionForce(float force, Vector3 position, float radius)
        {
            // The radius is ignored here and the force does not fall off with distance. Unity
            // gives no push outside the radius.
            velocity += (transform.position - position).normalized * force * Time.deltaTime;
        }

        public void Sleep() { velocity = Vector3.zero; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public int positionCount { get { return positions.Length; } set { Array.Resize(ref positions, value); } }
        public void SetPositions(Vector3[] points) { Array.Copy(points, positions, positions.Length); }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { mainTexture = source.mainTexture; }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public List<AudioClip> played = new List<AudioClip>();
        public void Play() { played.Add(clip); }
        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { state = stateName; }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                // This returns any active camera, while Unity's Camera.main gives the first
                // enabled camera tagged MainCamera.
                foreach (Transform t in Engine.All())
                    if (t.gameObject.activeInHierarchy && t.GetComponent<Camera>() != null) return t.GetComponent<Camera>();
                return null;
            }
        }
    }

    public static class LayerMask
    {
        private static readonly List<string> _names = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            // An unknown name is added here as a new layer, while Unity returns -1 for it.
            if (!_names.Contains(layerName)) _names.Add(layerName);
            return _names.IndexOf(layerName);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("(device) vibrate"); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this run, while Unity keeps them between sessions.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
    }

    public static class Application
    {
        /// <summary>The folder named by UNITY_PERSISTENT_DATA_PATH, else "persistent" in the working directory.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public class AsyncOperation
    {
        private readonly int _startFrame = Engine.frameCount;
        public float progress { get { return Mathf.Min(1f, (Engine.frameCount - _startFrame) * 0.25f); } }
    }
}
