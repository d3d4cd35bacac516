// Stand-in for Unity's input, immediate-mode GUI and screen (UnityEngine): keys, buttons, axes and
// the mouse as the host sets them each frame; GUI calls recorded for the host to show as text.
// Written for these scripts, not Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { G, I }

    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>();
        static HashSet<string> previous = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        internal static void EndFrame() { previous = new HashSet<string>(held); }

        internal static void Reset()
        {
            held.Clear();
            previous.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }

        static string Name(KeyCode key) { return key.ToString().ToLowerInvariant(); }

        public static bool GetKey(string name) { return held.Contains(name); }
        public static bool GetKeyDown(string name) { return held.Contains(name) && !previous.Contains(name); }
        public static bool GetKeyUp(string name) { return !held.Contains(name) && previous.Contains(name); }
        public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
        public static bool GetKeyUp(KeyCode key) { return GetKeyUp(Name(key)); }

        public static bool GetButton(string name)
        {
            return name == "Fire1" ? GetKey("mouse 0") || GetKey("left ctrl") : GetKey(name);
        }

        public static float GetAxisRaw(string name)
        {
            if (name == "Fire1") return GetButton(name) ? 1 : 0;
            return GetAxis(name);
        }

        /// <summary>
        /// An unknown axis gives 0 here, and a value comes back exactly as set; Unity throws for an
        /// axis that is not set up and smooths keyboard axes in GetAxis.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768 here, unlike Unity, where Screen reports the actual window size.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class GUIStyleState
    {
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin : Object { }

    // One recorded GUI draw: what the host shows of the frame.
    public class GuiDraw
    {
        public string kind;
        public Rect rect;
        public string text;
        public string texture;
        public float alpha;
        public int depth;

        public override string ToString()
        {
            return kind + " (" + rect.x + "," + rect.y + " " + rect.width + "x" + rect.height + ") "
                + (text ?? texture) + (alpha < 1 ? " alpha " + alpha.ToString("0.00") : "");
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static Color contentColor = Color.white;
        public static int depth;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        internal static List<GuiDraw> draws = new List<GuiDraw>();
        static Stack<Rect> groups = new Stack<Rect>();

        internal static void BeginFrame()
        {
            draws = new List<GuiDraw>();
            foreach (GUITexture g in Engine.SceneComponents().OfType<GUITexture>().Where(g => g.enabled))
                draws.Add(new GuiDraw { kind = "GUITexture", rect = g.pixelInset, texture = g.texture == null ? "" : g.texture.name, alpha = g.color.a });
        }

        internal static void BeginCall()
        {
            color = Color.white;
            contentColor = Color.white;
            matrix = Matrix4x4.identity;
            groups.Clear();
        }

        // Inside a group a rectangle is placed from the group's corner and clipped to the group.
        static Rect InGroup(Rect r)
        {
            if (groups.Count == 0) return r;
            Rect g = groups.Peek();
            float x0 = Mathf.Clamp(g.x + r.x, g.x, g.xMax), x1 = Mathf.Clamp(g.x + r.xMax, g.x, g.xMax);
            float y0 = Mathf.Clamp(g.y + r.y, g.y, g.yMax), y1 = Mathf.Clamp(g.y + r.yMax, g.y, g.yMax);
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }

        internal static Rect ToScreen(Rect r)
        {
            r = InGroup(r);
            Bounds b = new Bounds(matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0)), Vector3.zero);
            for (int i = 1; i < 4; i++)
                b.Encapsulate(matrix.MultiplyPoint3x4(new Vector3((i & 1) == 0 ? r.x : r.xMax, (i & 2) == 0 ? r.y : r.yMax, 0)));
            return new Rect(b.min.x, b.min.y, b.size.x, b.size.y);
        }

        static void Record(string kind, Rect r, string text, Texture texture)
        {
            draws.Add(new GuiDraw
            {
                kind = kind, rect = ToScreen(r), text = text, depth = depth, alpha = color.a,
                texture = texture == null ? null : texture.name
            });
        }

        public static void Label(Rect position, string text) { Record("Label", position, text, null); }
        /// <summary>
        /// The style is ignored here; Unity lays out the text with it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null); }
        public static void Box(Rect position, string text) { Record("Box", position, text, null); }

        public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image ?? new Texture()); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }

        public static bool Button(Rect position, string text)
        {
            Record("Button", position, text, null);
            Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            // True on the frame the left button goes down over the rectangle; Unity's GUI.Button
            // returns true when the button is released over it.
            return Input.GetKeyDown("mouse 0") && ToScreen(position).Contains(mouse);
        }

        public static void BeginGroup(Rect position)
        {
            groups.Push(InGroup(position));
        }

        public static void EndGroup() { groups.Pop(); }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0);
            GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one)
                * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }
}
