// Stand-in for the Unity engine: rendering, camera, particles, physics, audio and animation (they hold values and draw or simulate nothing; line casts test colliders as boxes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's texture, camera, renderer, particle, physics, audio and animation
    /// types as plain value holders. Camera.main and Physics.Linecast walk the shared
    /// EngineHost.objects list, and particle collision queries count or copy the
    /// EngineHost.particleHits entries for this system.
    /// </summary>
    public enum TextureFormat { Alpha8 = 1, ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The format and mipmap arguments are ignored, and no pixels are stored, unlike Unity's
        /// Texture2D.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
        public void Compress(bool highQuality) { }

        /// <summary>Takes the size from a PNG or JPEG header; false (texture unchanged) for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BigEndianInt(data, 16); height = BigEndianInt(data, 20);
                return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
                for (int i = 2; i + 9 < data.Length; i += 2 + (data[i + 2] << 8 | data[i + 3]))
                {
                    if (data[i] != 0xFF) return false;
                    if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3) { height = data[i + 5] << 8 | data[i + 6]; width = data[i + 7] << 8 | data[i + 8]; return true; }
                }
            return false;
        }
        static int BigEndianInt(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
    }

    public class Shader : Object
    {
        /// <summary>
        /// Unity returns null for a shader name it cannot find, but this stub always returns a new
        /// shader with that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Color[] colors { get; set; } = new Color[0];
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[1];
        public Material material { get { return mats.Length > 0 ? mats[0] : null; } set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
        /// <summary>
        /// Here material and sharedMaterial are one object. In Unity, reading material makes a
        /// per-renderer copy of the shared material.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { public Mesh mesh { get; set; } }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    /// <summary>A plain pinhole camera looking along its forward over a 1280x720 screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, orthographicSize = 5f;
        public bool orthographic;

        public static Camera main
        {
            get
            {
                foreach (var go in EngineHost.objects)
                    if (!go.destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                        foreach (var c in go.comps) if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }
        public static Camera current => main;
        public float aspect => Screen.width / (float)Screen.height;

        float HalfHeight(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(l.z);
            if (h == 0f) h = 1e-6f;
            return new Vector3(l.x / (h * aspect) * 0.5f + 0.5f, l.y / h * 0.5f + 0.5f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfHeight(v.z);
            return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * h * aspect, (v.y - 0.5f) * 2f * h, v.z);
        }
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            return new Ray(o, orthographic ? transform.forward : o - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(new Vector3(s.x / Screen.width, s.y / Screen.height, 0f));
    }

    public class Light : Behaviour { }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection;
    }

    /// <summary>Plays for <see cref="duration"/> seconds of scaled time (forever when looping); simulates no particles.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop, playOnAwake = true;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && (loop || Time.time - startedAt < duration);
        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            playing = true; startedAt = Time.time;
            if (withChildren) foreach (var p in Children()) p.Play(false);
        }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in Children()) p.Stop(false); }
        public bool IsAlive(bool withChildren)
        {
            if (isPlaying) return true;
            if (withChildren) foreach (var p in Children()) if (p.isPlaying) return true;
            return false;
        }
        IEnumerable<ParticleSystem> Children() { foreach (var p in GetComponentsInChildren<ParticleSystem>()) if (!ReferenceEquals(p, this)) yield return p; }

        public int GetSafeCollisionEventSize() { int n = 0; foreach (var h in EngineHost.particleHits) if (ReferenceEquals(h.ps, this)) n++; return n; }
        public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents)
        {
            int n = 0;
            foreach (var h in EngineHost.particleHits)
                if (ReferenceEquals(h.ps, this) && ReferenceEquals(h.other, go) && n < collisionEvents.Length) collisionEvents[n++] = h.e;
            return n;
        }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        /// <summary>
        /// The mode, mass and time step are ignored, and the force is added to velocity as given.
        /// In Unity only VelocityChange adds it unscaled.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public class SphereCollider : Collider { }

    public struct ContactPoint
    {
        public Vector3 normal { get; }
    }

    public class Collision
    {
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
        public GameObject gameObject { get; }
        /// <summary>
        /// This property is never assigned, so contacts is null here. Unity fills it with the
        /// collision's contact points.
        /// </summary>
        public ContactPoint[] contacts { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }

    /// <summary>
    /// No physics simulation. A line cast tests the segment against the enabled box colliders of active objects on the
    /// mask's layers, each an axis-aligned box (its center and size scaled by its transform; rotation ignored), and
    /// reports the nearest; as in the engine, a collider the segment starts inside is not hit.
    /// </summary>
    public static class Physics
    {
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = -1)
        {
            hitInfo = default(RaycastHit);
            float nearest = float.PositiveInfinity;
            Vector3 d = end - start;
            foreach (var go in EngineHost.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.comps)
                {
                    if (!(c is BoxCollider box) || !box.enabled || box.destroyed) continue;
                    Vector3 scale = go.transform.lossyScale;
                    Vector3 mid = go.transform.position + Vector3.Scale(scale, box.center);
                    Vector3 half = Vector3.Scale(scale, box.size) * 0.5f;
                    float enter = 0f, exit = 1f;
                    for (int i = 0; i < 3 && enter <= exit; i++)
                    {
                        float lo = mid[i] - Math.Abs(half[i]), hi = mid[i] + Math.Abs(half[i]);
                        if (d[i] == 0f) { if (start[i] < lo || start[i] > hi) exit = -1f; continue; }
                        float a = (lo - start[i]) / d[i], b = (hi - start[i]) / d[i];
                        enter = Math.Max(enter, Math.Min(a, b));
                        exit = Math.Min(exit, Math.Max(a, b));
                    }
                    if (enter > 0f && enter <= exit && enter < nearest) { nearest = enter; hitInfo.collider = box; }
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Plays nothing; isPlaying lasts the clip's length in real time (or until Stop when looping).</summary>
    public class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying => playing && (loop || clip == null || Time.unscaledTime - startedAt < clip.length);
        public void Play() { playing = true; startedAt = Time.unscaledTime; }
        public void Stop() => playing = false;
        /// <summary>Plays the clip through a new "One shot audio" object at the position, gone once the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip; source.volume = volume; source.Play();
            Object.Destroy(go, clip.length);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class Animator : Behaviour
    {
        internal string state;
        /// <summary>
        /// Only records the state name and ignores layer and normalizedTime. Unity would start
        /// playing that state.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => state = stateName;
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    /// <summary>Plays nothing.</summary>
    public class Animation : Behaviour
    {
        public WrapMode wrapMode { get; set; }
        public bool Play() => true;
        public void Stop() { }
    }
}
