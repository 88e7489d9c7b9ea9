// Stand-in for the Unity engine, not a rebuild: only the members that src/ and the host call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 right => new(1, 0);
        public static Vector2 left => new(-1, 0);
        public static Vector2 down => new(0, -1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);

        // Degrees, counter-clockwise positive.
        public static float SignedAngle(Vector2 from, Vector2 to) =>
            MathF.Atan2(from.x * to.y - from.y * to.x, from.x * to.x + from.y * to.y) * 180 / MathF.PI;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    }

    // Only the z angle that a 2D game turns by.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        /// <summary>
        /// Keeps the angles as given; Unity builds a rotation from them and reads eulerAngles back
        /// in the range 0 to 360.
        /// </summary>
        public static Quaternion Euler(Vector3 e) => new() { eulerAngles = e };
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    // Set by the host each frame.
    public static class Input
    {
        public static HashSet<string> keys = new();
        public static bool mouseHeld, mouseDown;
        public static Vector3 mousePosition;
        public static bool GetKey(string key) => keys.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public class GameObject
    {
        public string name, tag = "Untagged";
        public int layer;
        public readonly List<Component> components = new();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

        /// <summary>
        /// A component without the method is passed over silently, while Unity's SendMessage
        /// reports an error when nothing receives it.
        /// </summary>
        public void SendMessage(string method, object arg = null) =>
            components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Call(method, arg));
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    // A child follows its parent's position and scale; z is not scaled.
    public class Transform : Component
    {
        private Transform parentTransform;
        public Vector3 localPosition, localScale = new(1, 1, 1);
        /// <summary>
        /// Not combined with the parent's, and position ignores it, unlike Unity, where a parent's
        /// rotation turns its children.
        /// </summary>
        public Quaternion rotation;

        public Transform parent
        {
            get => parentTransform;
            set { var p = position; parentTransform = value; position = p; }
        }

        public Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale, 1);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Scale(parent.lossyScale, localPosition, 1);
            set => localPosition = parent == null ? value : Scale(parent.lossyScale, value + parent.position * -1, -1);
        }

        public Vector3 up => TransformDirection(new(0, 1, 0));

        public Vector3 TransformDirection(Vector3 v)
        {
            float a = rotation.eulerAngles.z * MathF.PI / 180, c = MathF.Cos(a), s = MathF.Sin(a);
            return new(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        static Vector3 Scale(Vector3 s, Vector3 v, int power) => new(v.x * MathF.Pow(s.x, power), v.y * MathF.Pow(s.y, power), v.z);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void Invoke(string method, float time) => Engine.invokes.Add((this, method, Time.time + time));

        // Calls the named method, private ones too, where the script has it.
        internal void Call(string method, object arg = null) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, arg == null ? null : new[] { arg });
    }

    // Stands in for Unity's player loop.
    public static class Engine
    {
        public static readonly List<GameObject> objects = new();
        internal static readonly List<(MonoBehaviour b, string method, float at)> invokes = new();

        internal static List<T> All<T>() => objects.SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Unload()
        {
            objects.Clear();
            invokes.Clear();
            Physics2D.touching.Clear();
        }

        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (var b in All<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            // One FixedUpdate per frame with the frame's own dt, where Unity steps FixedUpdate on
            // a fixed timestep, zero or more times a frame.
            All<MonoBehaviour>().ForEach(b => b.Call("FixedUpdate"));
            Physics2D.Simulate(dt);
            All<MonoBehaviour>().ForEach(b => b.Call("Update"));
            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(i);
                i.b.Call(i.method);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity, force;
        public float gravityScale = 1, mass = 1;
        public bool simulated = true;
        public void AddForce(Vector2 f) => force = force + f;
    }

    // Every collider is a box here.
    public class Collider2D : Component
    {
        public bool enabled = true, isTrigger;
        public Vector2 offset, size = new(1, 1);

        internal bool active => enabled && (GetComponent<Rigidbody2D>()?.simulated ?? true);

        internal (float x0, float y0, float x1, float y1) Box()
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            float x = p.x + offset.x * s.x, y = p.y + offset.y * s.y, w = MathF.Abs(size.x * s.x) / 2, h = MathF.Abs(size.y * s.y) / 2;
            return (x - w, y - h, x + w, y + h);
        }

        internal bool Overlaps(Collider2D o)
        {
            var (a, b) = (Box(), o.Box());
            return a.x0 < b.x1 && b.x0 < a.x1 && a.y0 < b.y1 && b.y0 < a.y1;
        }

        // Whether the segment from o along d, len long, crosses the box; a zero v divides to infinities.
        internal bool Crosses(Vector2 o, Vector2 d, float len)
        {
            var b = Box();
            float lo = 0, hi = len / MathF.Sqrt(d.x * d.x + d.y * d.y);
            foreach (var (p, v, min, max) in new[] { (o.x, d.x, b.x0, b.x1), (o.y, d.y, b.y0, b.y1) })
            {
                lo = MathF.Max(lo, MathF.Min((min - p) / v, (max - p) / v));
                hi = MathF.Min(hi, MathF.Max((min - p) / v, (max - p) / v));
            }
            return lo <= hi;
        }
    }

    public class BoxCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new();

        /// <summary>
        /// Gives a bool, where Unity returns a RaycastHit2D that converts to true on a hit.
        /// </summary>
        public static bool Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Engine.All<Collider2D>().Any(c => c.active && (layerMask >> c.gameObject.layer & 1) == 1 && c.Crosses(origin, direction, distance));

        // Moves the simulated bodies, rests them on static colliders, then sends the trigger messages.
        internal static void Simulate(float dt)
        {
            var all = Engine.All<Collider2D>().Where(c => c.active).ToList();
            foreach (var rb in Engine.All<Rigidbody2D>().Where(r => r.simulated))
            {
                rb.velocity = rb.velocity + (new Vector2(0, -9.81f) * rb.gravityScale + rb.force * (1 / rb.mass)) * dt;
                rb.force = default;
                var col = rb.GetComponent<Collider2D>();
                float bottom = col?.Box().y0 ?? 0;
                rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * dt);
                foreach (var s in all.Where(s => col is { isTrigger: false } && !s.isTrigger && s.GetComponent<Rigidbody2D>() == null && col.Overlaps(s)))
                {
                    if (bottom < s.Box().y1 - 0.01f) continue;
                    rb.transform.position = rb.transform.position + new Vector3(0, s.Box().y1 - col.Box().y0, 0);
                    rb.velocity.y = 0;
                }
            }
            // Any overlapping pair with a trigger counts, even when neither side has a
            // Rigidbody2D, which Unity requires on at least one.
            var now = (from a in all from b in all where a != b && (a.isTrigger || b.isTrigger) && a.Overlaps(b) select (a, b)).ToHashSet();
            foreach (var (a, b) in now.Except(touching)) a.gameObject.SendMessage("OnTriggerEnter2D", b);
            foreach (var (a, b) in touching.Except(now)) a.gameObject.SendMessage("OnTriggerExit2D", b);
            touching = now;
        }
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, object> values = new();
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetBool(string name, bool value) => values[name] = value;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true once set; Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    // Maps a screen point of 800 by 600 pixels through the camera's position and orthographic size.
    public class Camera : Component
    {
        public float orthographicSize = 5;
        /// <summary>
        /// The first camera of any tag, where Unity's Camera.main is the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.All<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3(p.x - 400, p.y - 300, 0) * (orthographicSize / 300);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    // Records the scene to load; the host loads it at the end of the frame.
    public static class SceneManager
    {
        public static int? toLoad;
        public static void LoadScene(int sceneBuildIndex) => toLoad = sceneBuildIndex;
    }
}
