// Stand-in for the Unity player loop: what the engine does between the game's scripts. The host
// registers scenes and prefabs here, feeds input and runs frames; this class calls the
// scripts' Awake, OnEnable, Start, FixedUpdate, OnTriggerEnter, Update, LateUpdate, OnGUI,
// OnDisable and OnDestroy, runs the coroutines, invokes and animations, destroys objects at the end of the frame and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StubHost
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly HashSet<Behaviour> enabledNow = new HashSet<Behaviour>();
        static readonly List<(Object obj, float due)> toDestroy = new List<(Object, float)>();
        static readonly List<(MonoBehaviour mb, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static int building;
        static bool reconciling, dirty;
        static object pendingScene;
        static AsyncOperation pendingOp;

        internal static int Frame { get; private set; }
        public static string LoadedScene { get; private set; } = "";
        internal static int LoadedIndex { get; private set; } = -1;
        /// <summary>Folder of the running part's Resources (text assets).</summary>
        public static string ResourcesPath { get; set; }
        /// <summary>Where Debug.Log and the engine's own lines go.</summary>
        internal static void Output(string line) => Console.WriteLine(line);

        // ---- set up by the host ----

        /// <summary>Registers a scene under its build index (the order of registration) and name.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
            sceneOrder.Add(name);
        }

        /// <summary>Keeps a prefab or asset that Resources.Load finds under path; a prefab never runs.</summary>
        public static T Asset<T>(string path, T asset) where T : Object
        {
            if (asset is GameObject g) g.isAsset = true;
            if (path != null) resources[path] = asset;
            return asset;
        }

        /// <summary>Builds objects as a scene or a prefab does: their Awake and OnEnable come once all is built.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            Reconcile();
        }

        // ---- the frame ----

        public static void Step()
        {
            Frame++;
            Time.Advance();
            foreach (var b in Snapshot())
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    if (Messages.Call(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
            // FixedUpdate runs exactly once per Step here, while Unity calls it on its fixed
            // timestep, so a Unity frame may see it zero, one or several times.
            foreach (var b in Snapshot()) if (Runs(b) && b.started) Messages.Call(b, "FixedUpdate");
            Physics.Triggers();
            foreach (var b in Snapshot()) if (Runs(b) && b.started) Messages.Call(b, "Update");
            RunInvokes();
            Coroutines.Resume(false);
            foreach (var a in objects.ToList()) if (a.Live) foreach (var c in a.components.OfType<IAnimated>().ToList()) c.Advance(Time.deltaTime);
            foreach (var b in Snapshot()) if (Runs(b) && b.started) Messages.Call(b, "LateUpdate");
            // OnGUI gets one call per frame in this stub, while Unity calls it once per GUI event,
            // so a Unity frame has at least a layout pass and a repaint pass.
            foreach (var b in Snapshot()) if (Runs(b) && b.started) Messages.Call(b, "OnGUI");
            Coroutines.Resume(true);
            DestroyDue();
            Input.EndFrame();
            if (pendingScene != null) DoLoad();
        }

        public static void Pause(bool paused)
        {
            foreach (var b in Snapshot()) if (Runs(b)) Messages.Call(b, "OnApplicationPause", paused);
        }

        static List<MonoBehaviour> Snapshot() => behaviours.ToList();
        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.awoken && b.gameObject.Live;

        // ---- objects ----

        internal static void Register(GameObject g) => objects.Add(g);

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            Reconcile();
        }

        internal static void ChangeActivation(GameObject g, Action change)
        {
            change();
            Reconcile();
        }

        internal static void EnabledChanged(Behaviour b) => Reconcile();

        /// <summary>
        /// Brings every behaviour in line with its object's state: Awake the first time it is live,
        /// OnEnable/OnDisable when it starts or stops running, and its coroutines end when its object
        /// goes inactive.
        /// </summary>
        internal static void Reconcile()
        {
            if (building > 0) return;
            if (reconciling) { dirty = true; return; }
            reconciling = true;
            try
            {
                do
                {
                    dirty = false;
                    foreach (var b in Snapshot())
                    {
                        if (b.destroyed) continue;
                        bool live = b.gameObject.Live;
                        if (live && !b.awoken)
                        {
                            b.awoken = true;
                            Messages.Call(b, "Awake");
                            live = b.gameObject.Live;
                        }
                        bool on = live && b.enabled && b.awoken;
                        if (on && enabledNow.Add(b)) Messages.Call(b, "OnEnable");
                        else if (!on && enabledNow.Remove(b)) Messages.Call(b, "OnDisable");
                        if (!live) Coroutines.StopAll(b);
                    }
                } while (dirty);
            }
            finally { reconciling = false; }
        }

        internal static GameObject Find(string name)
        {
            // A leading slash is only trimmed here, so the first name can match an object at any
            // depth, while in Unity a leading slash limits the match to root objects.
            string first = name.TrimStart('/').Split('/')[0];
            string rest = name.TrimStart('/').Contains('/') ? name.TrimStart('/').Substring(first.Length + 1) : null;
            foreach (var g in objects.ToList())
            {
                if (!g.Live || g.name != first) continue;
                if (rest == null) return g;
                var t = g.transform.Find(rest);
                if (t != null && t.gameObject.Live) return t.gameObject;
            }
            return null;
        }

        /// <summary>The live object of that name, or failing that any object of that name in the scene.</summary>
        public static GameObject FindAny(string name) =>
            Find(name) ?? objects.FirstOrDefault(g => !g.destroyed && !g.transform.root.gameObject.isAsset && g.name == name);

        public static IEnumerable<GameObject> SceneObjects => objects.Where(g => !g.destroyed && !g.transform.root.gameObject.isAsset).ToList();

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj is null) return;
            toDestroy.Add((obj, Time.time + t));
        }

        static void DestroyDue()
        {
            var due = toDestroy.Where(d => d.due <= Time.time).ToList();
            foreach (var d in due) toDestroy.Remove(d);
            foreach (var d in due) DestroyNow(d.obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject g)
            {
                var tree = g.Descendants(true).ToList();
                foreach (var c in tree.SelectMany(x => x.components.ToList())) EndComponent(c);
                foreach (var x in tree) { x.destroyed = true; objects.Remove(x); }
                g.transform.parentTf?.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                EndComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void EndComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (enabledNow.Remove(mb)) Messages.Call(mb, "OnDisable");
                if (mb.awoken) Messages.Call(mb, "OnDestroy");
                Coroutines.StopAll(mb);
                invokes.RemoveAll(i => i.mb == mb);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float t) => invokes.Add((mb, method, Time.time + t));
        internal static void CancelInvoke(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.mb == mb && i.method == method);
        internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Any(i => i.mb == mb && i.method == method);

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (!i.mb.destroyed) Messages.Call(i.mb, i.method);
            }
        }

        // ---- scenes ----

        internal static AsyncOperation RequestLoad(object scene)
        {
            pendingScene = scene;
            pendingOp = new AsyncOperation();
            return pendingOp;
        }

        static void DoLoad()
        {
            string name = pendingScene is int i ? (i >= 0 && i < sceneOrder.Count ? sceneOrder[i] : null) : (string)pendingScene;
            var op = pendingOp;
            var pendingName = pendingScene;
            pendingScene = null; pendingOp = null;
            if (name == null || !scenes.TryGetValue(name, out var build))
            {
                Debug.LogError($"Scene '{name ?? "#" + pendingName}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var g in SceneObjects.Where(g => g.transform.parent == null)) DestroyNow(g);
            toDestroy.RemoveAll(d => d.obj.destroyed);
            LoadedScene = name;
            LoadedIndex = sceneOrder.IndexOf(name);
            Time.LevelLoaded();
            Output($"[scene] {name}");
            Build(build);
            if (op != null) op.done = true;
        }

        /// <summary>Loads the first scene and keeps PlayerPrefs when the host ends.</summary>
        public static void Start(string scene)
        {
            pendingScene = scene;
            DoLoad();
        }

        /// <summary>
        /// Quitting only saves PlayerPrefs, and no behaviour receives OnApplicationQuit, which
        /// Unity sends to scripts before it shuts down.
        /// </summary>
        public static void Quit() => PlayerPrefs.Save();
    }

    internal interface IAnimated { void Advance(float dt); }
}
