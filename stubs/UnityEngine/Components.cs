// Stand-in for Unity's built-in components: cameras with a real projection, box colliders with
// real ray casts and trigger overlaps, animations that play the host's clips and send their
// events, sound sources that keep their state, and blank renderers, materials, textures, lights
// and particles.
using System;
using System.Collections.Generic;
using System.Linq;
using StubHost;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;
        public RenderTexture targetTexture;
        public static Camera main =>
            Engine.objects.Where(g => g.Live && g.tag == "MainCamera").SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled && !c.destroyed);
        /// <summary>
        /// Draws nothing here, unlike Unity, which renders the camera's view once.
        /// </summary>
        public void Render() { }

        float Scale => orthographic ? Screen.height / 2f / orthographicSize : Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float k = orthographic ? Scale : Scale / (v.z == 0 ? 1e-5f : v.z);
            return new Vector3(Screen.width / 2f + v.x * k, Screen.height / 2f + v.y * k, v.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            var local = new Vector3((s.x - Screen.width / 2f) / Scale, (s.y - Screen.height / 2f) / Scale, 1);
            if (orthographic) return new Ray(transform.position + transform.rotation * new Vector3(local.x, local.y, 0), transform.rotation * Vector3.forward);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>The box the ray casts test; set by the host where a scene has one.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>The world-axis box around the turned corners.</summary>
        (Vector3 min, Vector3 max) Bounds()
        {
            var corners = from x in new[] { -0.5f, 0.5f } from y in new[] { -0.5f, 0.5f } from z in new[] { -0.5f, 0.5f }
                          select transform.TransformPoint(center + Vector3.Scale(size, new Vector3(x, y, z)));
            var list = corners.ToList();
            return (new Vector3(list.Min(c => c.x), list.Min(c => c.y), list.Min(c => c.z)),
                    new Vector3(list.Max(c => c.x), list.Max(c => c.y), list.Max(c => c.z)));
        }

        /// <summary>Whether the two boxes share some room; boxes that only touch (grid neighbours) do not.</summary>
        internal bool Overlaps(BoxCollider other)
        {
            const float e = 1e-3f;
            var (a, b) = (Bounds(), other.Bounds());
            return a.min.x < b.max.x - e && b.min.x < a.max.x - e && a.min.y < b.max.y - e && b.min.y < a.max.y - e &&
                   a.min.z < b.max.z - e && b.min.z < a.max.z - e;
        }

        internal bool Hit(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            var (min, max) = Bounds();
            float tMin = 0, tMax = float.MaxValue;
            normal = Vector3.zero;
            distance = 0;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(d) < 1e-7f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                float sign = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); sign = 1; }
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            // As in Unity, a ray that starts inside the box does not see it.
            if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z) return false;
            distance = tMin;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        /// <summary>
        /// Only box colliders are tested here, so any other collider is never hit, while Unity
        /// tests all colliders.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (var g in Engine.objects.ToList())
            {
                if (!g.Live) continue;
                foreach (var box in g.components.OfType<BoxCollider>())
                    if (!box.destroyed && box.Hit(origin, dir, out float d, out var n) && d <= maxDistance)
                        hits.Add(new RaycastHit { collider = box, distance = d, point = origin + dir * d, normal = n });
            }
            // The hits are sorted nearest first here; Unity gives no set order for RaycastAll.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static HashSet<(BoxCollider, BoxCollider)> overlapping = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>
        /// Once a frame: for each pair of live boxes, one of them a trigger, that began to overlap
        /// since the last frame, OnTriggerEnter to the scripts of both objects with the other box.
        /// </summary>
        internal static void Triggers()
        {
            // Unity sends trigger messages only when one of the two objects has a Rigidbody, and
            // also sends OnTriggerStay and OnTriggerExit. This stub needs no Rigidbody and sends
            // only OnTriggerEnter.
            var boxes = Engine.objects.Where(g => g.Live).SelectMany(g => g.components.OfType<BoxCollider>()).Where(b => !b.destroyed).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (var a in boxes.Where(x => x.isTrigger))
                foreach (var b in boxes)
                {
                    if (a.gameObject == b.gameObject || now.Contains((b, a)) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (overlapping.Contains((a, b)) || overlapping.Contains((b, a))) continue;
                    Enter(a, b);
                    Enter(b, a);
                }
            overlapping = now;
        }

        static void Enter(BoxCollider box, BoxCollider other)
        {
            foreach (var mb in box.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && mb.awoken && box.gameObject.Live) Messages.Call(mb, "OnTriggerEnter", other);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
            => RaycastAll(origin, direction, maxDistance).Length > 0;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            var all = RaycastAll(origin, direction, maxDistance);
            hit = all.FirstOrDefault();
            return all.Length > 0;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance);
    }

    /// <summary>A clip the host defines: its length and the events (method names) it sends at their times.</summary>
    public class AnimationClip : Object
    {
        public float length;
        public readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public AnimationClip(string name, float length, params AnimationEvent[] events)
        {
            this.name = name;
            this.length = length;
            this.events.AddRange(events);
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public AnimationEvent(float time, string functionName) { this.time = time; this.functionName = functionName; }
    }

    public class AnimationState
    {
        internal readonly AnimationClip clip;
        internal bool playing, fresh;
        public float time;
        public float speed = 1;
        internal AnimationState(AnimationClip clip) { this.clip = clip; }
        public float length => clip.length;
        public float normalizedTime
        {
            get => clip.length > 0 ? time / clip.length : 1;
            set => time = value * clip.length;
        }

        /// <summary>Moves the clip on; sends each event whose time is passed; ends the clip at its length.</summary>
        internal void Advance(GameObject g, float dt)
        {
            if (!playing) return;
            bool first = fresh;
            fresh = false;
            float before = time;
            time += dt * speed;
            bool ended = time >= clip.length;
            if (ended) time = clip.length;
            foreach (var e in clip.events)
                if ((first ? e.time >= before : e.time > before) && e.time <= time) g.SendMessage(e.functionName);
            if (ended) playing = false;
        }
    }

    public class Animation : Behaviour, IAnimated, ICopiedState
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        /// <summary>Plays the default clip once the object runs, as Unity's Play Automatically does.</summary>
        public bool playAutomatically = true;
        bool begun;

        /// <summary>Gives the animation a clip (the first becomes the default one).</summary>
        public void AddClip(AnimationClip c)
        {
            states[c.name] = new AnimationState(c);
            if (clip == null) clip = c;
        }

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : null;
        /// <summary>The default clip counts as playing from the start: Unity starts it when the object is enabled, before its first Update.</summary>
        bool Pending => !begun && playAutomatically && clip != null && enabled;
        public bool isPlaying => states.Values.Any(s => s.playing) || Pending;
        public bool IsPlaying(string name) => this[name]?.playing == true || Pending && clip.name == name;
        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation)
        {
            var s = this[animation];
            if (s == null) return false;
            foreach (var other in states.Values) other.playing = false;
            s.time = s.speed < 0 ? s.length : 0;
            s.playing = s.fresh = true;
            return true;
        }
        public void Stop() { begun = true; foreach (var s in states.Values) { s.playing = false; s.time = 0; } }

        void IAnimated.Advance(float dt)
        {
            if (!enabled) return;
            if (!begun && (begun = true) && playAutomatically && !states.Values.Any(s => s.playing)) Play();
            foreach (var s in states.Values.ToList()) s.Advance(gameObject, dt);
        }

        void ICopiedState.CopiedTo(Object copy, Func<object, object> map)
        {
            var a = (Animation)copy;
            a.states = states.ToDictionary(p => p.Key, p => new AnimationState(p.Value.clip) { speed = p.Value.speed });
            a.begun = false;
        }
    }

    public class Animator : Behaviour, IAnimated, ICopiedState
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState current;
        /// <summary>The state it plays once the object runs, as an Animator's default state.</summary>
        public string defaultState;

        /// <summary>Gives the animator a state; a trigger of the same name plays it too.</summary>
        public void AddState(AnimationClip c) => states[c.name] = new AnimationState(c);

        public void Play(string stateName)
        {
            if (!states.TryGetValue(stateName, out var s)) return;
            if (current != null) current.playing = false;
            current = s;
            s.time = 0;
            s.playing = s.fresh = true;
        }
        /// <summary>
        /// Plays the state of that name at once; in Unity a trigger is a parameter that the
        /// controller's transitions read.
        /// </summary>
        public void SetTrigger(string name) => Play(name);
        public void SetBool(string name, bool value) { if (value) Play(name); }
        /// <summary>
        /// Always false here, since this stub never blends between states.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        void IAnimated.Advance(float dt)
        {
            if (!enabled) return;
            if (current == null && defaultState != null) Play(defaultState);
            current?.Advance(gameObject, dt);
        }

        void ICopiedState.CopiedTo(Object copy, Func<object, object> map)
        {
            var a = (Animator)copy;
            a.states = states.ToDictionary(p => p.Key, p => new AnimationState(p.Value.clip));
            a.current = null;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1;
        /// <summary>Whether the source is sounding now, for the host to show.</summary>
        public bool Playing { get; private set; }
        public void Play() => Playing = true;
        public void Stop() => Playing = false;
        /// <summary>
        /// Same as Stop here; in Unity a paused source keeps its place and resumes there on
        /// UnPause.
        /// </summary>
        public void Pause() => Playing = false;
        /// <summary>
        /// Plays nothing here, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled = true;
        public string sortingLayerName;
        public int sortingOrder;
        public Material material { get => mat ??= new Material(); set => mat = value; }
        /// <summary>
        /// Only one material is kept: the getter returns a one-item array, and the setter keeps
        /// only the first element. Unity keeps one material for each slot.
        /// </summary>
        public Material[] materials { get => new[] { material }; set => mat = value?.FirstOrDefault(); }
    }
    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader, even for an unknown name; Unity returns null when no shader
        /// has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : new Color(1, 1, 1, 1);
        public void SetColor(string name, Color color) => colors[name] = color;
        /// <summary>
        /// Only the "_MainTex" offset is stored, and any other name is ignored; Unity keeps an
        /// offset for each texture property.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 offset) { if (name == "_MainTex") mainTextureOffset = offset; }
    }

    public class Texture : Object
    {
        public virtual int width => 0;
        public virtual int height => 0;
    }

    /// <summary>A blank image: it keeps its size and the pixels it is given.</summary>
    public class Texture2D : Texture
    {
        readonly int w, h;
        Color[] pixels;
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; pixels = new Color[w * h]; }
        public override int width => w;
        public override int height => h;
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        /// <summary>
        /// Copies nothing here, unlike Unity, which reads the pixels from the active render target
        /// into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }
    public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

    public class RenderTexture : Texture
    {
        readonly int w, h;
        public RenderTexture(int width, int height, int depth) { w = width; h = height; }
        public static RenderTexture active { get; set; }
        public override int width => w;
        public override int height => h;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot are ignored, and so is pixelsPerUnit in the overload below; Unity
        /// uses them to shape the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public float shadowStrength = 1;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        /// <summary>
        /// Play emits nothing here, and IsAlive below always returns false, unlike a Unity system
        /// that has live particles.
        /// </summary>
        public void Play() { }
        public void Play(bool withChildren) { }
        public bool IsAlive(bool withChildren) => false;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
        /// <summary>
        /// Emits no particles here.
        /// </summary>
        public void Emit(int count) { }
    }
}
