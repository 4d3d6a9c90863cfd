// The start of the game: does Unity's part for one of the two parts. It registers the part's
// scenes and prefabs, loads the first scene, and then runs frames (1/60 s of game time each) as
// the commands on standard input ask, printing Debug.Log lines and every scene load.
using System;
using System.IO;
using System.Linq;
using StubHost;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    const string Help = "commands: tap NAME | hold NAME FRAMES [DX DY] | click X Y | key NAME | frames N | show NAME | prefs [KEY] | pause | resume | quit";

    public static int Main(string[] args)
    {
        string part = args.FirstOrDefault();
        string first;
        if (part == "001")
        {
            Engine.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources001");
            Scenes001.Register();
            first = "Top";
        }
        else if (part == "002")
        {
            Scenes002.Register();
            first = "stage_select_scene";
        }
        else
        {
            Console.Error.WriteLine("usage: host 001|002   (then " + Help + ")");
            return 2;
        }
        Engine.Start(first);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            try { Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine($"[host] {e.Message} ({Help})"); }
        }
        Engine.Quit();
        return 0;
    }

    static void Command(string[] c)
    {
        switch (c[0])
        {
            case "frames": Frames(int.Parse(c[1])); break;
            case "key":
                Input.KeyDown(c[1]); Engine.Step();
                Input.KeyUp(c[1]); Engine.Step();
                break;
            case "tap": Press(c[1], 1, 0, 0); break;
            case "hold": Press(c[1], int.Parse(c[2]), c.Length > 4 ? float.Parse(c[3]) : 0, c.Length > 4 ? float.Parse(c[4]) : 0); break;
            case "click":
                var at = new Vector2(float.Parse(c[1]), float.Parse(c[2]));
                Input.Pointer(at, TouchPhase.Began); Engine.Step();
                Input.Pointer(at, TouchPhase.Ended); Engine.Step();
                break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "show": Show(string.Join(" ", c.Skip(1))); break;
            case "prefs":
                foreach (var p in PlayerPrefs.All.Where(p => c.Length < 2 || p.Key == c[1]).OrderBy(p => p.Key))
                    Console.WriteLine($"[prefs] {p.Key} = {p.Value}");
                break;
            default: Console.WriteLine("[host] " + Help); break;
        }
    }

    static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }

    /// <summary>
    /// Presses the named object as a finger or the mouse would: uGUI handlers and buttons get
    /// their events, and Input sees the pointer on the object's screen point; after `frames`
    /// frames held (moved by dx, dy pixels meanwhile) it is let go. Of several live objects of
    /// that name, one on the screen is taken first.
    /// </summary>
    static void Press(string name, int frames, float dx, float dy)
    {
        var g = Nth(name) ?? Engine.SceneObjects.FirstOrDefault(x => x.name == name && x.activeInHierarchy && OnScreen(ScreenPoint(x))) ?? Engine.FindAny(name);
        if (!g || !g.activeInHierarchy)
        {
            Console.WriteLine($"[host] no active object named {name}");
            return;
        }
        var start = ScreenPoint(g);
        var ui = g.GetComponents<MonoBehaviour>().Any(b => b is IEventSystemHandler) || g.GetComponent<Button>();
        var data = new PointerEventData { position = start };
        EventSystem.PointerOnUI = ui;
        Input.Pointer(start, TouchPhase.Began);
        foreach (var h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
        Engine.Step();
        for (int i = 1; i < frames; i++)
        {
            data.position = start + new Vector2(dx, dy) * ((float)i / Math.Max(1, frames - 1));
            Input.Pointer(data.position, TouchPhase.Moved);
            foreach (var h in g.GetComponents<IDragHandler>()) h.OnDrag(data);
            Engine.Step();
        }
        data.position = start + new Vector2(dx, dy);
        Input.Pointer(data.position, TouchPhase.Ended);
        foreach (var h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        var button = g.GetComponent<Button>();
        if (button && button.enabled && button.interactable) button.onClick.Invoke();
        Engine.Step();
        EventSystem.PointerOnUI = false;
    }

    /// <summary>NAME#N: the Nth (from 1) object of that name in the scene in the order made, as the cells of a list.</summary>
    static GameObject Nth(string name)
    {
        int hash = name.LastIndexOf('#');
        if (hash <= 0 || !int.TryParse(name.Substring(hash + 1), out int n)) return null;
        return Engine.SceneObjects.Where(x => x.name == name.Substring(0, hash)).Skip(n - 1).FirstOrDefault();
    }

    static bool OnScreen(Vector2 p) => p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;

    /// <summary>Where the object is on the screen: a GUITexture's rectangle, a UI object's own pixels, else through the main camera.</summary>
    static Vector2 ScreenPoint(GameObject g)
    {
        if (g.GetComponent<GUITexture>() is GUITexture t && t) return t.GetScreenRect().center;
        if (g.transform is RectTransform) return g.transform.position;
        var box = g.GetComponent<BoxCollider>();
        var world = box ? g.transform.TransformPoint(box.center) : g.transform.position;
        return Camera.main ? (Vector2)Camera.main.WorldToScreenPoint(world) : Vector2.zero;
    }

    /// <summary>Prints what the player would see of an object.</summary>
    static void Show(string name)
    {
        var g = Nth(name) ?? Engine.FindAny(name);
        if (!g) { Console.WriteLine($"[show] {name}: none"); return; }
        var parts = new System.Collections.Generic.List<string>
        {
            g.activeInHierarchy ? "active" : "inactive",
            "position " + g.transform.position,
            "rotation " + g.transform.eulerAngles,
        };
        foreach (var text in g.GetComponents<Text>()) parts.Add($"text \"{text.text}\"");
        foreach (var text in g.GetComponents<GUIText>()) parts.Add($"text \"{text.text}\"");
        if (g.GetComponent<GUITexture>() is GUITexture gt && gt) parts.Add($"texture {gt.texture?.name ?? "none"} inset {gt.pixelInset}");
        if (g.GetComponent<Image>() is Image img && img) parts.Add($"sprite {img.sprite?.name ?? "none"}");
        if (g.GetComponent<AudioSource>() is AudioSource a && a) parts.Add(!a.Playing ? "sound stopped" : a.mute ? "sound muted" : "sound playing");
        Console.WriteLine($"[show] {name}: " + string.Join(", ", parts));
    }
}
