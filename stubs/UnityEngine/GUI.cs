// Stand-in for Unity's legacy GUI (GUIElement, GUITexture, GUIText, GUI): screen rectangles
// and buttons answer from the host's mouse position; nothing is drawn.
using StubHost;

namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
        public bool HitTest(Vector3 screenPosition) => GetScreenRect().Contains(new Vector2(screenPosition.x, screenPosition.y));
        public virtual Rect GetScreenRect()
        {
            var p = transform.position;
            return new Rect(p.x * Screen.width, p.y * Screen.height, 0, 0);
        }
    }

    public class GUITexture : GUIElement
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
        public Texture texture;

        /// <summary>Viewport position plus the pixel inset, widened by the scale as Unity does.</summary>
        public override Rect GetScreenRect()
        {
            var p = transform.position;
            var s = transform.lossyScale;
            float w = s.x * Screen.width, h = s.y * Screen.height;
            return new Rect(p.x * Screen.width - w / 2 + pixelInset.x, p.y * Screen.height - h / 2 + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
        }
    }

    public class GUIText : GUIElement
    {
        public string text = "";
    }

    public class GUISkin : Object { }

    public static class GUI
    {
        public static GUISkin skin { get; set; }
        public static int depth { get; set; }
        /// <summary>True in the frame the mouse is released inside the rectangle (GUI space: y from the top).</summary>
        public static bool Button(Rect position, Texture image)
        {
            var m = Input.mousePosition;
            return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
        }
        public static void DrawTexture(Rect position, Texture image) { }
    }
}
