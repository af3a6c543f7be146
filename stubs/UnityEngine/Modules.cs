// Stand-in for the Unity engine (not Unity): time, input, screen, animation, sound, rendering and
// assets, with no window, no sound card and no art.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        // The host's frame: one fixed step a frame.
        public static float deltaTime { get; } = 1f / 60;
        public static float fixedDeltaTime { get; } = 1f / 60;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        internal static void Hold(params KeyCode[] keys)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);

        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.DownArrow);
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        static float Axis(KeyCode positive, KeyCode negative) => (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Has no state machine: it records the state played and this frame's triggers.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public string state { get; private set; }
        public readonly HashSet<string> triggers = new HashSet<string>();

        public void Play(string stateName) => state = stateName;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Names of the clips played, for the host to show.</summary>
        public static readonly List<string> played = new List<string>();
        public AudioClip clip;
        float end = -1;

        public bool isPlaying => Time.time < end;

        public void Play()
        {
            end = Time.time + clip.length;
            played.Add(clip.name);
        }

        public void Stop() => end = -1;
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip.name);
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        Material own;
        public Material material => own ?? (own = new Material());
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) => this.text = text;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 extent => Vector2.zero;

        public Bounds bounds => new Bounds(transform.position + (Vector3)offset, extent);

        public bool IsTouchingLayers(int layerMask = -1)
            => Physics2D.Colliders().Any(c => c.gameObject != gameObject && ((1 << c.gameObject.layer) & layerMask) != 0 && Physics2D.Overlap(this, c.bounds.min, c.bounds.max));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 extent => size;
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public Rigidbody2D rigidbody => collider.GetComponent<Rigidbody2D>();
        public GameObject gameObject => collider.gameObject;
        internal Collision2D(Collider2D other) => collider = other;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static IEnumerable<Collider2D> Colliders() => Engine.Active<Collider2D>().Where(c => c.enabled);

        // Edges that touch count as overlapping.
        internal static bool Overlap(Collider2D c, Vector2 min, Vector2 max)
        {
            var b = c.bounds;
            return b.min.x <= max.x && min.x <= b.max.x && b.min.y <= max.y && min.y <= b.max.y;
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
        {
            var min = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            var max = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            return Colliders().Where(c => Overlap(c, min, max)).ToArray();
        }

        /// <summary>
        /// Moves each rigidbody by its velocity, then tells both sides of every pair of colliders
        /// that began or stopped overlapping: a trigger message when either is a trigger.
        /// </summary>
        internal static void Step()
        {
            foreach (var body in Engine.Active<Rigidbody2D>().ToList())
                body.position += body.velocity * Time.fixedDeltaTime;
            var all = Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (all[i].gameObject != all[j].gameObject && Overlap(all[i], all[j].bounds.min, all[j].bounds.max))
                        now.Add((all[i], all[j]));
            foreach (var pair in now.Except(contacts).ToList()) Tell(pair, "Enter");
            foreach (var pair in contacts.Except(now).ToList()) Tell(pair, "Exit");
            contacts = now;
        }

        static void Tell((Collider2D a, Collider2D b) pair, string phase)
        {
            if (pair.a.isTrigger || pair.b.isTrigger)
            {
                Engine.Message(pair.a.gameObject, "OnTrigger" + phase + "2D", pair.b);
                Engine.Message(pair.b.gameObject, "OnTrigger" + phase + "2D", pair.a);
            }
            else
            {
                Engine.Message(pair.a.gameObject, "OnCollision" + phase + "2D", new Collision2D(pair.b));
                Engine.Message(pair.b.gameObject, "OnCollision" + phase + "2D", new Collision2D(pair.a));
            }
        }
    }
}
