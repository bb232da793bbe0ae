// Stand-in for the Unity engine: a plain replacement with only the types and members that src/
// calls, plus what the engine itself does so that the scripts run (Engine: one frame of the
// player loop, and plain axis-aligned 2D physics). Written from the scripts, not from Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { A, D, S, W }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, dz = target.z - current.z;
            float distance = MathF.Sqrt(dx * dx + dy * dy + dz * dz);
            if (distance <= maxDistanceDelta) return target;
            float f = maxDistanceDelta / distance;
            return new Vector3(current.x + dx * f, current.y + dy * f, current.z + dz * f);
        }
    }

    public record struct Bounds(Vector2 center, Vector2 size)
    {
        public Vector2 min => center + size * -0.5f;
        public Vector2 max => center + size * 0.5f;
        internal bool Overlaps(Bounds o) => min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y;
    }

    public struct LayerMask { public int value; }

    public struct RaycastHit2D { public Collider2D collider; }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame lasts a fixed 0.02 s in this stub, unlike Unity, where deltaTime is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Input
    {
        internal static KeyCode[] held = { }, down = { };
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public string name;
        public int layer;
        public readonly Transform transform = new Transform();

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => all.Find(o => o.name == name);

        internal static List<T> Every<T>() => all.SelectMany(o => o.components).OfType<T>().ToList();
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public virtual bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        internal void Call(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This stub returns the first Camera on any object, enabled or not, unlike Unity, which
        /// returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.Every<Camera>().FirstOrDefault();
    }

    public class Sprite { public string name; }

    public class SpriteRenderer : Component { public Sprite sprite; }

    public class Rigidbody2D : Component { public Vector2 velocity; }

    /// <summary>An axis-aligned box of size around its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds(new Vector2(transform.position.x, transform.position.y), size);
    }

    public class BoxCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    public static class Physics2D
    {
        const float Gravity = 9.81f;

        /// <summary>
        /// This stub ignores angle and returns the first enabled collider on a masked layer that
        /// the swept box overlaps, in scene order. Unity rotates the box by the angle and reports
        /// the nearest hit along the cast.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, LayerMask layerMask)
        {
            Vector2 end = origin + direction * distance;
            var swept = new Bounds((origin + end) * 0.5f, size + new Vector2(Math.Abs(end.x - origin.x), Math.Abs(end.y - origin.y)));
            return new RaycastHit2D
            {
                collider = GameObject.Every<Collider2D>().FirstOrDefault(c =>
                    c.enabled && (layerMask.value & 1 << c.gameObject.layer) != 0 && swept.Overlaps(c.bounds))
            };
        }

        // Each body falls, moves by its velocity, and lands on top of an enabled collider that it
        // comes down onto.
        internal static void Step(float dt)
        {
            // Unlike Unity's solver, bodies here only land on top of any enabled collider,
            // whatever its layer; contacts from the side or below are not resolved.
            foreach (Rigidbody2D body in GameObject.Every<Rigidbody2D>())
            {
                Collider2D own = body.GetComponent<Collider2D>();
                float bottom = own.bounds.min.y;
                body.velocity += Vector2.down * (Gravity * dt);
                Vector3 p = body.transform.position;
                body.transform.position = p with { x = p.x + body.velocity.x * dt, y = p.y + body.velocity.y * dt };
                foreach (Collider2D c in GameObject.Every<Collider2D>())
                {
                    Bounds b = own.bounds, o = c.bounds;
                    if (c != own && c.enabled && body.velocity.y <= 0 && bottom >= o.max.y - 1e-4f && b.Overlaps(o))
                    {
                        body.transform.position = body.transform.position with { y = body.transform.position.y + o.max.y - b.min.y };
                        body.velocity = body.velocity with { y = 0 };
                    }
                }
            }
        }
    }

    /// <summary>
    /// Not Unity's API: the engine's player loop as calls for a host program and for tests.
    /// </summary>
    public static class Engine
    {
        static int frames;

        /// <summary>Runs one frame with the given keys held.</summary>
        public static void Frame(params KeyCode[] keys)
        {
            Input.down = keys.Except(Input.held).ToArray();
            Input.held = keys;
            Time.time = frames++ * Time.deltaTime;
            foreach (MonoBehaviour b in GameObject.Every<MonoBehaviour>().Where(b => !b.awake))
            {
                b.awake = true;
                b.Call("Awake");
            }
            foreach (MonoBehaviour b in GameObject.Every<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            Physics2D.Step(Time.deltaTime);
            foreach (MonoBehaviour b in GameObject.Every<MonoBehaviour>().Where(b => b.enabled)) b.Call("Update");
            foreach (MonoBehaviour b in GameObject.Every<MonoBehaviour>().Where(b => b.enabled)) b.Call("LateUpdate");
        }

        /// <summary>Empties the scene and resets time and keys.</summary>
        public static void Clear()
        {
            GameObject.all.Clear();
            frames = 0;
            Time.time = 0;
            Input.held = Input.down = new KeyCode[0];
        }
    }
}
