// Stand-in for the Unity engine: what src/ and the example call, done plainly (sphere colliders,
// ground at y = 0, a camera looking straight down). Engine.Frame() runs one frame, and every
// second one a physics step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public record struct Vector2(float x, float y) { public static Vector2 operator *(Vector2 a, float s) => new(a.x * s, a.y * s); }

    public record struct Vector3(float x, float y, float z = 0)
    {
        public static Vector3 up => new(0, 1);
        public float magnitude => MathF.Sqrt(Dot(this, this));
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float s) => new(a.x * s, a.y * s, a.z * s);
        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        const float Rad = MathF.PI / 180;
        public static Quaternion identity => new(0, 0, 0, 1);
        public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);
        // In degrees, turning about Z first, then X, then Y.
        public static Quaternion Euler(float x, float y, float z)
        {
            var q = N.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad);
            return new(q.X, q.Y, q.Z, q.W);
        }
        public static Quaternion LookRotation(Vector3 f) => Euler(MathF.Atan2(-f.y, MathF.Sqrt(f.x * f.x + f.z * f.z)) / Rad, MathF.Atan2(f.x, f.z) / Rad, 0);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = N.Vector3.Transform(new(v.x, v.y, v.z), new N.Quaternion(q.x, q.y, q.z, q.w));
            return new(r.X, r.Y, r.Z);
        }
    }

    public static class Mathf { public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max); }
    public static class Random { public static int Range(int min, int max) => System.Random.Shared.Next(min, max); }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
    /// <summary>
    /// Only a stored flag here, while in Unity setting it hides or shows the system cursor.
    /// </summary>
    public static class Cursor { public static bool visible = true; }
    public enum KeyCode { E }

    // Set by the host; buttonDown and keyDown hold for one frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static int buttonDown = -1;
        public static KeyCode? keyDown;
        public static bool GetMouseButtonDown(int button) => button == buttonDown;
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
    }

    public class SerializeField : Attribute { }

    public class Object
    {
        // A copy of the object and its components, put into the scene.
        public static GameObject Instantiate(GameObject original, Vector3? position = null, Quaternion? rotation = null)
        {
            var copy = (GameObject)original.MemberwiseClone();
            (copy.name, copy.components) = (original.name + "(Clone)", new());
            foreach (var c in original.components)
                ((Component)c.MemberwiseClone()).gameObject = copy;
            copy.transform.position = position ?? copy.transform.position;
            copy.transform.rotation = rotation ?? copy.transform.rotation;
            Engine.Scene.Add(copy);
            return copy;
        }

        /// <summary>
        /// Removes the object from the scene at once, while Unity delays destruction until after
        /// the current update loop.
        /// </summary>
        public static void Destroy(GameObject gameObject) => Engine.Scene.Remove(gameObject);
    }

    public class ScriptableObject : Object { }
    public class Texture2D : Object { }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new();
        internal bool live => activeSelf && Engine.Scene.Contains(this);
        public Transform transform => GetComponent<Transform>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Scene.Add(this);
        }

        /// <summary>
        /// Only sets the flag, while Unity also sends OnDisable or OnEnable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => new T { gameObject = this };
    }

    public class Component : Object
    {
        GameObject owner;
        public GameObject gameObject { get => owner; internal set => (owner = value).components.Add(this); }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0);
    }

    public record WaitForSeconds(float seconds);

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public void AddForce(Vector3 force) => velocity += force * Engine.dt;
    }

    public class ConfigurableJoint : Component { public Quaternion targetRotation = Quaternion.identity; }

    // A sphere of radius round its object.
    public class Collider : Component { public float radius = 0.5f; public bool isTrigger; }

    public class Collision { }

    public record struct Ray(Vector3 origin, Vector3 direction) { public Vector3 GetPoint(float distance) => origin + direction * distance; }

    public struct RaycastHit { public Collider collider; }

    // The points p with Dot(normal, p) + distance == 0.
    public record struct Plane(Vector3 normal, float distance)
    {
        public bool Raycast(Ray ray, out float enter)
        {
            enter = -(distance + Vector3.Dot(normal, ray.origin)) / Vector3.Dot(normal, ray.direction);
            return enter > 0;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray, out _, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            foreach (var c in Engine.All<Collider>().Where(c => (layerMask >> c.gameObject.layer & 1) != 0))
            {
                var o = c.transform.position - ray.origin;
                float t = Vector3.Dot(o, ray.direction);
                // NaN where the ray passes the sphere by, and no comparison holds for NaN.
                float d = t - MathF.Sqrt(c.radius * c.radius - (Vector3.Dot(o, o) - t * t));
                if (d >= 0 && d <= maxDistance)
                    (maxDistance, hit.collider) = (d, c);
            }
            return hit.collider != null;
        }
    }

    // The scene's camera. It looks straight down: pixel (x, y) lies over camera + (x, 0, y).
    public class Camera : Component
    {
        /// <summary>
        /// Takes the first camera on any active object, while Unity looks for an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.All<Camera>().FirstOrDefault();
        public Ray ScreenPointToRay(Vector3 pixel) => new(transform.position + new Vector3(pixel.x, 0, pixel.y), new Vector3(0, -1));
    }

    public static class Engine
    {
        internal const float dt = 0.02f;
        public static readonly List<GameObject> Scene = new();
        static double time;
        static int frames;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new();

        internal static List<T> All<T>() => Scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToList();

        // Calls the named method, private ones too, on each live behaviour.
        static void Send(string message, IEnumerable<Component> to, object arg = null)
        {
            foreach (var b in to.OfType<MonoBehaviour>().ToList())
            {
                var m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m != null && b.gameObject.live)
                    m.Invoke(b, m.GetParameters().Length > 0 ? new[] { arg } : null);
            }
        }

        /// <summary>
        /// A yield of anything but WaitForSeconds is due at once, so it resumes later in this same
        /// frame, after Update. Unity resumes it after the next frame's Update.
        /// </summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
        }

        public static void Frame()
        {
            var fresh = All<MonoBehaviour>().FindAll(b => !b.started);
            fresh.ForEach(b => b.started = true);
            Send("Start", fresh);
            if (frames++ % 2 == 1)
                Step();
            Send("Update", All<MonoBehaviour>());
            time += dt / 2;
            var due = routines.FindAll(r => r.due <= time + 1e-6);
            routines.RemoveAll(due.Contains);
            foreach (var r in due.Where(r => r.owner.gameObject.live))
                Resume(r.owner, r.routine);
            (Input.buttonDown, Input.keyDown) = (-1, null);
        }

        static void Step()
        {
            Send("FixedUpdate", All<MonoBehaviour>());
            // Sets the rotation outright from the target, with no spring, damper or limits, while
            // a Unity joint only drives toward it through physics.
            foreach (var j in All<ConfigurableJoint>())
                j.transform.rotation = Quaternion.Inverse(j.targetRotation);
            foreach (var r in All<Rigidbody>())
            {
                r.velocity = (r.velocity + new Vector3(0, -9.81f) * dt) * (1 - r.drag * dt);
                var p = r.transform.position + r.velocity * dt;
                bool lands = p.y <= 0 && r.transform.position.y > 0;
                if (p.y <= 0)
                    (p.y, r.velocity.y) = (0, 0);
                r.transform.position = p;
                // Only landing on the ground plane sends OnCollisionEnter here, while Unity sends
                // it when any two non-trigger colliders start touching.
                if (lands)
                    Send("OnCollisionEnter", r.gameObject.components, new Collision());
            }
            var colliders = All<Collider>();
            // OnTriggerStay reaches only the trigger's own object here, while Unity sends it to
            // both objects, and only when one of them has a Rigidbody.
            foreach (var t in colliders.Where(c => c.isTrigger))
                foreach (var o in colliders.Where(o => o.gameObject != t.gameObject))
                    if ((o.transform.position - t.transform.position).magnitude < t.radius + o.radius)
                        Send("OnTriggerStay", t.gameObject.components, o);
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public record struct CallbackContext(object value) { public T ReadValue<T>() => (T)value; }
    }

    public class PlayerInput : MonoBehaviour { }
}

namespace UnityEngine.UI { }
