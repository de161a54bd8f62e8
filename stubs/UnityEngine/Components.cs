// Stand-in for Unity's built-in components (UnityEngine). Where Unity renders or simulates they keep values
// only; AudioSource plays for its clip's length, Rigidbody2D moves under gravity and forces, Physics finds colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public int sortingLayerID;
        /// <summary>
        /// Unity's isVisible tells whether any camera renders the object; here it is true whenever
        /// the renderer is enabled and its object active, wherever it is placed.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public List<Vector3> positions = new List<Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            while (positions.Count <= index) positions.Add(Vector3.zero);
            positions[index] = position;
        }
    }

    /// <summary>Art is a blank placeholder with a size.</summary>
    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            bounds = new Bounds(Vector3.zero, size);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Plays for the clip's length (scaled by pitch), or until Stop when looping.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [NonSerialized] private bool _playing;
        [NonSerialized] private float _start;

        public void Play()
        {
            _playing = clip != null;
            _start = Time.time;
        }

        public void Stop() { _playing = false; }

        public bool isPlaying
        {
            get
            {
                if (!_playing || !enabled || !gameObject.activeInHierarchy) return false;
                return loop || Time.time - _start < clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
            }
        }
    }

    /// <summary>
    /// Records the last trigger. Its clip plays when it is enabled, and the clip's events (seconds in, method
    /// name), which the host sets, call that method on the object's scripts.
    /// </summary>
    public class Animator : Behaviour
    {
        public string lastTrigger;
        public List<(float time, string method)> events = new List<(float time, string method)>();
        public void SetTrigger(string name) { lastTrigger = name; }
        /// <summary>
        /// The value is dropped here, whereas Unity's animator stores it in the named parameter.
        /// </summary>
        public void SetBool(string name, bool value) { }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Nothing plays here and the call always returns true, whereas Unity returns false when
        /// the animation cannot be played.
        /// </summary>
        public bool Play() { return true; }
    }

    public class ParticleSystem : Component
    {
        public int emitted;
        public Color startColor = Color.white;
        public bool enableEmission = true;
        public void Emit(int count) { emitted += count; }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
    }

    /// <summary>Screen conversions for an orthographic view looking down +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public bool orthographic = true;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Live)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled) return cam;
                    }
                return null;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// Perspective cameras convert as orthographic ones here too, since fieldOfView and
        /// orthographic are never read, unlike Unity.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2f * HalfWidth, c.y + (v.y - 0.5f) * 2f * orthographicSize, c.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / (2f * HalfWidth) + 0.5f, (w.y - c.y) / (2f * orthographicSize) + 0.5f, w.z - c.z);
        }
    }

    /// <summary>A box of the given size around the object's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
        public Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public static class Physics
    {
        /// <summary>The enabled colliders of active objects that reach within the radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Engine.Live.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Collider>())
                .Where(c => c.enabled && c.bounds.SqrDistance(position) <= radius * radius)
                .ToArray();
        }
    }

    /// <summary>A non-kinematic body falls under gravity and its forces each fixed step.</summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;
        [NonSerialized] private Vector2 _force;
        [NonSerialized] private float _torque;
        [NonSerialized] private float _spin;

        public void AddForce(Vector2 force) { _force += force; }
        public void AddTorque(float torque) { _torque += torque; }

        internal static void Simulate(float dt)
        {
            foreach (GameObject go in Engine.Live.Where(g => g.activeInHierarchy).ToList())
                foreach (Rigidbody2D body in go.components.OfType<Rigidbody2D>())
                {
                    if (!body.isKinematic)
                    {
                        // Gravity is a fixed -9.81 and forces act directly as accelerations, with
                        // no mass, drag or collisions, whereas Unity divides force by mass, scales
                        // gravity per body and resolves contacts.
                        body.velocity += (new Vector2(0f, -9.81f) + body._force) * dt;
                        body._spin += body._torque * dt;
                        body.transform.position += (Vector3)(body.velocity * dt);
                        body.transform.Rotate(0f, 0f, body._spin * dt);
                    }
                    body._force = Vector2.zero;
                    body._torque = 0f;
                }
        }
    }
}
