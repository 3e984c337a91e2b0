// Stand-in for the Unity engine's built-in components (UnityEngine, UnityEngine.UI,
// UnityEngine.SceneManagement), with only the members that src/ calls and the read-back a host
// needs. Sprites and clips are blank placeholders; nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The main camera is the first active one tagged MainCamera; its view is orthographic.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1080, pixelHeight = 1920;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            float scale = pixelHeight / (2 * orthographicSize);
            return new Vector3((p.x - c.x) * scale + pixelWidth / 2f, (p.y - c.y) * scale + pixelHeight / 2f, p.z - c.z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool simulated = true;
    }

    /// <summary>Every collider counts as a box around transform.position + offset.</summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal abstract Vector2 Half { get; }

        internal bool Overlaps(Collider2D o)
        {
            Vector3 a = transform.position + offset, b = o.transform.position + o.offset;
            return System.Math.Abs(a.x - b.x) < Half.x + o.Half.x && System.Math.Abs(a.y - b.y) < Half.y + o.Half.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Half => new Vector2(size.x / 2, size.y / 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Half => new Vector2(radius, radius);
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    /// <summary>Keeps what it played, in order, so a host can print it; a disabled source plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void Play() { if (enabled) played.Add(clip); }
        public void PlayOneShot(AudioClip c) { if (enabled) played.Add(c); }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }

    public class Image : Behaviour { public float fillAmount = 1; }

    public class Toggle : Behaviour { public bool isOn = true; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        static string active = "";

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>Every object and prefab not kept by DontDestroyOnLoad goes; the host then builds the scene.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var g in Engine.objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Engine.Remove(g);
            active = sceneName;
        }
    }
}
