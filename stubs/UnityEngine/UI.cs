// Stand-in for Unity's uGUI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): the
// widgets keep their values, a button's onClick runs its listeners, and the host's taps reach
// the pointer handlers. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using StubHost;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        /// <summary>The rectangle's size; the host sets it where a script measures it.</summary>
        public Vector2 size = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Rect rect => new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
    }

    public class Canvas : Behaviour { public Camera worldCamera; }
    public enum TextAnchor { MiddleLeft = 3 }
    public class CanvasGroup : Component { public float alpha = 1; }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        internal readonly List<(Object target, string method, object arg)> persistent = new List<(Object, string, object)>();
        public void AddListener(UnityAction call) => listeners.Add(call);

        /// <summary>A call wired in the scene, as the editor wires it: a method of a component, with its argument.</summary>
        public void AddPersistentListener(Object target, string method, object arg = null) => persistent.Add((target, method, arg));

        public void Invoke()
        {
            foreach (var (target, method, arg) in persistent.ToList())
                if (target is MonoBehaviour mb && mb && mb.gameObject.activeInHierarchy)
                    Messages.Call(mb, method, arg == null ? new object[0] : new[] { arg });
            foreach (var l in listeners.ToList()) l();
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public Material material;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class RawImage : Graphic { public Texture texture; }
    public class Text : Graphic
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Selectable : Behaviour { public bool interactable = true; }

    public class Button : Selectable, ICopiedState
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        void ICopiedState.CopiedTo(Object copy, Func<object, object> map)
        {
            var b = (Button)copy;
            b.onClick = new ButtonClickedEvent();
            foreach (var (target, method, arg) in onClick.persistent) b.onClick.AddPersistentListener((Object)map(target), method, arg);
        }
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 normalizedPosition;
        public float verticalNormalizedPosition { get => normalizedPosition.y; set => normalizedPosition.y = value; }
    }

    public class Shadow : Behaviour { public Color effectColor = new Color(0, 0, 0, 0.5f); }
    public class Outline : Shadow { }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData { public Vector2 position { get; set; } }

    public class EventSystem : Behaviour
    {
        static readonly EventSystem shared = new EventSystem();
        /// <summary>Set by the host while its pointer is on a UI object.</summary>
        public static bool PointerOnUI { get; set; }
        public static EventSystem current => shared;
        public bool IsPointerOverGameObject() => PointerOnUI;
        public bool IsPointerOverGameObject(int pointerId) => PointerOnUI;
    }
}

namespace UnityEngine.SceneManagement
{
    // Part 001 names this namespace and loads its scenes through Application; a namespace needs a type to exist.
    internal static class Marker { }
}
