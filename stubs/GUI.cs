// Stand-in for the Unity engine's immediate-mode GUI and its UI components (not the engine's code;
// nothing is drawn). Each OnGUI pass records what it showed; the host presses a control by its text
// or sets a slider by its place in the pass.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class GUIStyle
    {
        public string name;
    }

    public class GUISkin : Object
    {
        /// <summary>
        /// Any name gives a new style that holds only that name; Unity looks the name up in the
        /// skin and reports a name the skin lacks.
        /// </summary>
        public GUIStyle GetStyle(string styleName) { return new GUIStyle { name = styleName }; }
    }

    public class GUILayoutOption { }

    public static class GUI
    {
        static GUISkin current = new GUISkin();
        static string pendingClick;
        static (int index, float value)? pendingSlide;
        static int sliders;
        static List<string> shown = new List<string>();

        /// <summary>What the last OnGUI pass showed, one line an element.</summary>
        public static List<string> LastPass = new List<string>();

        public static GUISkin skin { get { return current; } set { current = value ?? new GUISkin(); } }
        public static Color color = Color.white;

        public static void QueueClick(string text) { pendingClick = text; }
        public static void QueueSlide(int index, float value) { pendingSlide = (index, value); }

        internal static void BeginPass() { shown = new List<string>(); sliders = 0; }

        internal static void EndPass()
        {
            LastPass = shown;
            pendingClick = null;
            pendingSlide = null;
        }

        internal static void Show(string line) { shown.Add(line); }

        internal static bool Clicked(string text)
        {
            if (pendingClick == null || !string.Equals(pendingClick.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase)) return false;
            pendingClick = null;
            return true;
        }

        internal static float Slider(float value, float min, float max)
        {
            int index = sliders++;
            if (pendingSlide.HasValue && pendingSlide.Value.index == index) value = Mathf.Clamp(pendingSlide.Value.value, min, max);
            Show("slider " + index + ": " + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return value;
        }

        public delegate void WindowFunction(int id);

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Show("window: " + text);
            func(id);
            return clientRect;
        }

        public static void Label(Rect position, string text) { Show("label: " + text); }
        public static void DrawTexture(Rect position, Texture image) { Show("texture: " + (image == null ? "none" : image.name) + " alpha " + color.a.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)); }
        /// <summary>
        /// Does nothing here; in Unity it lets the user drag the window by its area.
        /// </summary>
        public static void DragWindow() { }
    }

    public static class GUILayout
    {
        /// <summary>
        /// The layout calls place nothing here, and the options from Width and Height hold no size,
        /// so only the shown lines and the clicks matter.
        /// </summary>
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(string style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(string style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void Space(float pixels) { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Show("label: " + text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Show("label: " + text); }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            GUI.Show("button: " + text);
            return GUI.Clicked(text);
        }

        /// <summary>A texture button shows its texture's name.</summary>
        public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(image == null ? "" : image.name, options); }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            GUI.Show("toggle: [" + (value ? "x" : " ") + "] " + text);
            return GUI.Clicked(text) ? !value : value;
        }

        /// <summary>
        /// xCount is ignored here; Unity uses it to lay the grid out in columns.
        /// </summary>
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            GUI.Show("grid: " + string.Join(" | ", texts.Select((t, i) => i == selected ? "[" + t + "]" : t)));
            for (int i = 0; i < texts.Length; i++)
                if (GUI.Clicked(texts[i])) return i;
            return selected;
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return GUI.Slider(value, leftValue, rightValue);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction call in calls.ToList()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
