// What the host uses to build scenes and prefabs in code, in place of Unity's scene files:
// objects with their components and fields, blank art, and the animation clips whose events the
// scripts wait for.
using System;
using StubHost;
using UnityEngine;

public static class Scene
{
    /// <summary>A new object, under parent when one is given, at that local position.</summary>
    public static GameObject Obj(string name, Transform parent = null, Vector3? at = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        if (at.HasValue) g.transform.localPosition = at.Value;
        return g;
    }

    public static T Add<T>(this GameObject g, Action<T> init = null) where T : Component
    {
        var c = g.AddComponent<T>();
        init?.Invoke(c);
        return c;
    }

    /// <summary>Sets a field the scene file would set, private [SerializeField] ones included.</summary>
    public static T Set<T>(this T c, string field, object value) where T : Component
    {
        for (var t = c.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(c, value); return c; }
        }
        throw new ArgumentException($"{c.GetType().Name} has no field {field}");
    }

    /// <summary>A uGUI object (RectTransform) at a screen point in pixels.</summary>
    public static GameObject UI(string name, Transform parent, float x, float y, float w = 100, float h = 100)
    {
        var g = Obj(name, parent);
        var r = g.AddComponent<RectTransform>();
        r.size = new Vector2(w, h);
        r.position = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>A uGUI button at a screen point whose onClick calls target's method (with its argument), as the editor wires it.</summary>
    public static UnityEngine.UI.Button UIButton(string name, Transform parent, float x, float y, Component target, string method, object arg = null)
    {
        var g = UI(name, parent, x, y, 120, 60);
        g.Add<UnityEngine.UI.Image>();
        var b = g.Add<UnityEngine.UI.Button>();
        if (target != null) b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    /// <summary>A uGUI text at a screen point.</summary>
    public static UnityEngine.UI.Text Label(string name, Transform parent, float x = 0, float y = 0) =>
        UI(name, parent, x, y).Add<UnityEngine.UI.Text>();

    /// <summary>A legacy GUI picture at a viewport point (0..1), size w by h pixels centred on it.</summary>
    public static GUITexture Picture(string name, Transform parent, float x, float y, float w = 100, float h = 100)
    {
        var g = Obj(name, parent);
        g.transform.position = new Vector3(x, y, 0);
        g.transform.localScale = new Vector3(0, 0, 1);
        var t = g.Add<GUITexture>();
        t.pixelInset = new Rect(-w / 2, -h / 2, w, h);
        t.texture = Blank(name);
        return t;
    }

    /// <summary>A blank image standing in for the art, named for what it shows.</summary>
    public static Texture2D Blank(string name) => new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = name };

    public static Texture[] Blanks(string prefix, int count)
    {
        var all = new Texture[count];
        for (int i = 0; i < count; i++) all[i] = Blank(prefix + i);
        return all;
    }

    /// <summary>An Animation with one clip of that length, sending each named event at its time.</summary>
    public static Animation Clip(this GameObject g, string clip, float length, params (float time, string method)[] events)
    {
        var a = g.GetComponent<Animation>() ?? g.Add<Animation>();
        a.AddClip(new AnimationClip(clip, length, Array.ConvertAll(events, e => new AnimationEvent(e.time, e.method))));
        return a;
    }

    /// <summary>Keeps a prefab built in code under its Resources path (or none); it never runs itself.</summary>
    public static GameObject Prefab(string path, Func<GameObject> build)
    {
        GameObject g = null;
        Engine.Build(() => g = Engine.Asset(path, build()));
        return g;
    }

    /// <summary>A camera tagged as the main one, at that position looking along +z unless turned.</summary>
    public static Camera MainCamera(Vector3 at, Vector3? euler = null)
    {
        var g = Obj("Main Camera", null, at);
        g.tag = "MainCamera";
        if (euler.HasValue) g.transform.eulerAngles = euler.Value;
        return g.Add<Camera>();
    }
}
