// Stand-in for Unity's engine API (Input, Touch, KeyCode, immediate-mode GUI, TextGenerator), written for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum TouchType { Direct, Indirect, Stylus }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
        public float pressure { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    // People and tests act through the UI helpers (see EngineInput.Tap); the mouse is pressed only when the hand presses on an
    // object of the world (one that no UI handler answers for): down on the press's first frame, held, up on the frame after.
    public static class Input
    {
        internal static bool pressed;
        internal static int pressFrame = -1, releaseFrame = -1;
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta => Vector2.zero;
        /// <summary>
        /// Touch support is claimed here, yet no touch is ever reported: touchCount is 0, touches
        /// is empty and GetTouch gives a default Touch.
        /// </summary>
        public static bool mousePresent => false;
        public static bool touchSupported => true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => default;
        public static bool anyKey => false;
        public static bool anyKeyDown => false;
        public static string inputString => "";
        public static Vector3 acceleration => Vector3.zero;
        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed && Time.frameCount == pressFrame;
        public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && Time.frameCount == releaseFrame;
        /// <summary>
        /// Keys, virtual buttons and axes are never reported as pressed or moved, unlike Unity,
        /// which reads the device.
        /// </summary>
        public static bool GetKey(KeyCode key) => false;
        public static bool GetKey(string name) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyDown(string name) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetKeyUp(string name) => false;
        public static bool GetButton(string name) => false;
        public static bool GetButtonDown(string name) => false;
        public static bool GetButtonUp(string name) => false;
        public static float GetAxis(string name) => 0f;
        public static float GetAxisRaw(string name) => 0f;
        public static void ResetInputAxes() { }
        public static IMECompositionMode imeCompositionMode { get; set; }
        public static string compositionString => "";
    }
    public enum IMECompositionMode { Auto, On, Off }

    public class TouchScreenKeyboard
    {
        public static bool isSupported => false;
        public static bool visible => false;
        public static bool hideInput { get; set; }
        public string text { get; set; } = "";
        public bool active { get; set; }
        public static TouchScreenKeyboard Open(string text) => new TouchScreenKeyboard { text = text };
    }

    // ---- immediate-mode GUI: draws nothing, buttons are never pressed ----
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }
    public class Event
    {
        /// <summary>
        /// Always a Layout event here, even outside OnGUI, where Unity gives null.
        /// </summary>
        public static Event current { get; set; } = new Event();
        public EventType type { get; set; } = EventType.Layout;
        public Vector2 mousePosition { get; set; }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public int button { get; set; }
        public bool shift { get; set; }
        public bool control { get; set; }
        public bool alt { get; set; }
        public void Use() => type = EventType.Used;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }
    public enum TextClipping { Overflow, Clip }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class GUIContent
    {
        public string text { get; set; } = "";
        public Texture image { get; set; }
        public string tooltip { get; set; } = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public static GUIContent none => new GUIContent();
    }
    public class GUIStyleState { public Color textColor { get; set; } = Color.black; public Texture2D background { get; set; } }
    public class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Copies only size, alignment, word wrap, rich text and font style. Unity's copy
        /// constructor copies every setting, including font, padding and the state colours.
        /// </summary>
        public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText; fontStyle = other.fontStyle; } }
        public static GUIStyle none => new GUIStyle();
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public bool stretchWidth { get; set; }
        public bool stretchHeight { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public RectOffset padding { get; set; }
        public RectOffset margin { get; set; }
        public RectOffset border { get; set; }
        public TextClipping clipping { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        /// <summary>
        /// An estimate rather than a measurement with the font as in Unity. Each character is
        /// max(fontSize, 10)*0.6 wide and a line is 1.2 times that size high, so "abc" at size 0
        /// gives 18 by 12.
        /// </summary>
        public Vector2 CalcSize(GUIContent content) => new Vector2((content?.text?.Length ?? 0) * Math.Max(fontSize, 10) * 0.6f, Math.Max(fontSize, 10) * 1.2f);
        public float CalcHeight(GUIContent content, float width) => Math.Max(fontSize, 10) * 1.2f;
        /// <summary>
        /// The name is ignored and a blank style is returned, whereas Unity looks the style up in
        /// the current skin. GetStyle below does the same.
        /// </summary>
        public static implicit operator GUIStyle(string name) => new GUIStyle();
    }
    public sealed class GUISkin : ScriptableObject
    {
        public Font font { get; set; }
        public GUIStyle box { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle textArea { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle window { get; set; } = new GUIStyle();
        public GUIStyle horizontalSlider { get; set; } = new GUIStyle();
        public GUIStyle horizontalSliderThumb { get; set; } = new GUIStyle();
        public GUIStyle verticalSlider { get; set; } = new GUIStyle();
        public GUIStyle verticalSliderThumb { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle scrollView { get; set; } = new GUIStyle();
        public GUIStyle GetStyle(string styleName) => new GUIStyle();
    }
    public sealed class GUILayoutOption { }

    public static class GUI
    {
        static GUISkin skinValue;
        public static GUISkin skin { get => skinValue ??= ScriptableObject.CreateInstance<GUISkin>(); set => skinValue = value; }
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, GUIContent content) { }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, GUIContent content) { }
        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, string text, GUIStyle style) => false;
        public static bool Button(Rect position, GUIContent content) => false;
        /// <summary>
        /// Toggles, text fields, text areas and sliders hand back the value passed in, as if the
        /// user never changed them.
        /// </summary>
        public static bool Toggle(Rect position, bool value, string text) => value;
        public static string TextField(Rect position, string text) => text;
        public static string TextField(Rect position, string text, GUIStyle style) => text;
        public static string TextArea(Rect position, string text) => text;
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        /// <summary>
        /// The window function is never called, so the code inside the window does not run; Unity
        /// calls it during OnGUI.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static void EndScrollView() { }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static void FocusControl(string name) { }
        public static void SetNextControlName(string name) { }
        public delegate void WindowFunction(int id);
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float w) => new GUILayoutOption();
        public static GUILayoutOption Height(float h) => new GUILayoutOption();
        public static GUILayoutOption MinWidth(float w) => new GUILayoutOption();
        public static GUILayoutOption MinHeight(float h) => new GUILayoutOption();
        public static GUILayoutOption MaxWidth(float w) => new GUILayoutOption();
        public static GUILayoutOption MaxHeight(float h) => new GUILayoutOption();
        public static GUILayoutOption ExpandWidth(bool e) => new GUILayoutOption();
        public static GUILayoutOption ExpandHeight(bool e) => new GUILayoutOption();
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { }
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => false;
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => false;
        public static bool Button(Texture image, params GUILayoutOption[] options) => false;
        public static bool RepeatButton(string text, params GUILayoutOption[] options) => false;
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => value;
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) => selected;
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) => selected;
        public static string TextField(string text, params GUILayoutOption[] options) => text;
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => text;
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => text;
        public static string TextArea(string text, params GUILayoutOption[] options) => text;
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => value;
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginHorizontal(string style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginVertical(string style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) => scrollPosition;
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) => screenRect;
    }

    // ---- text layout: a fixed-width estimate (each character is fontSize/2 wide, lines are fontSize*1.2 high) ----
    public struct UILineInfo { public int startCharIdx; public int height; public float topY; public float leading; }
    public struct UICharInfo { public Vector2 cursorPos; public float charWidth; }
    public struct UIVertex { public Vector3 position; public Color32 color; public Vector2 uv0; public static UIVertex simpleVert => new UIVertex { color = new Color32(255, 255, 255, 255) }; }

    public struct TextGenerationSettings
    {
        public Font font; public Color color; public int fontSize; public float lineSpacing; public bool richText; public float scaleFactor;
        public FontStyle fontStyle; public TextAnchor textAnchor; public bool alignByGeometry; public bool resizeTextForBestFit; public int resizeTextMinSize;
        public int resizeTextMaxSize; public bool updateBounds; public VerticalWrapMode verticalOverflow; public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents; public Vector2 pivot; public bool generateOutOfBounds;
    }

    public sealed class TextGenerator
    {
        readonly List<UILineInfo> lineList = new List<UILineInfo>();
        readonly List<UICharInfo> charList = new List<UICharInfo>();
        public TextGenerator() { }
        public TextGenerator(int initialCapacity) { }
        public IList<UILineInfo> lines => lineList;
        public IList<UICharInfo> characters => charList;
        public int lineCount => lineList.Count;
        public int characterCount => charList.Count;
        public int characterCountVisible => charList.Count;
        public Rect rectExtents { get; private set; }
        public void GetLines(List<UILineInfo> lines) { lines.Clear(); lines.AddRange(lineList); }
        public UILineInfo[] GetLinesArray() => lineList.ToArray();
        public void Invalidate() { lineList.Clear(); charList.Clear(); }

        /// <summary>
        /// ASCII characters are half the font size wide and all others the full size, so at size 10
        /// "aé" is 5 + 10 = 15 wide. Unity measures real glyphs.
        /// </summary>
        static float CharWidth(char c, int size) => c < 0x80 ? size * 0.5f : size;

        /// <summary>
        /// A line breaks only at a newline, or when Wrap is on, the line is not empty and the next
        /// character would pass generationExtents.x; one over-wide character stays on its line. For
        /// example, "abcd" at size 10 in width 12 has line height 12: c moves to a new line with
        /// startCharIdx 2 and topY -12, d sits at x 5, and rectExtents is 12 by 24.
        /// </summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            Invalidate();
            str = str ?? "";
            int size = settings.fontSize > 0 ? settings.fontSize : 14;
            float maxW = settings.horizontalOverflow == HorizontalWrapMode.Wrap && settings.generationExtents.x > 0 ? settings.generationExtents.x : float.MaxValue;
            int lineH = (int)Math.Ceiling(size * 1.2f * (settings.lineSpacing > 0 ? settings.lineSpacing : 1));
            float x = 0; int line = 0;
            lineList.Add(new UILineInfo { startCharIdx = 0, height = lineH, topY = 0 });
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                float w = c == '\n' ? 0 : CharWidth(c, size);
                if (c != '\n' && x + w > maxW && x > 0)
                {
                    line++; x = 0;
                    lineList.Add(new UILineInfo { startCharIdx = i, height = lineH, topY = -line * lineH });
                }
                charList.Add(new UICharInfo { cursorPos = new Vector2(x, -line * lineH), charWidth = w });
                x += w;
                if (c == '\n')
                {
                    line++; x = 0;
                    lineList.Add(new UILineInfo { startCharIdx = i + 1, height = lineH, topY = -line * lineH });
                }
            }
            rectExtents = new Rect(0, 0, settings.generationExtents.x, lineList.Count * lineH);
            return true;
        }
        /// <summary>
        /// The widest newline-separated line, using the same character widths and no wrapping.
        /// </summary>
        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            int size = settings.fontSize > 0 ? settings.fontSize : 14;
            float best = 0, cur = 0;
            foreach (var c in str ?? "") { if (c == '\n') { best = Math.Max(best, cur); cur = 0; } else cur += CharWidth(c, size); }
            return Math.Max(best, cur);
        }
        /// <summary>
        /// Runs Populate, which replaces the lines and characters this generator holds, then gives
        /// the line count times the line height.
        /// </summary>
        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            Populate(str, settings);
            int size = settings.fontSize > 0 ? settings.fontSize : 14;
            return lineList.Count * (float)Math.Ceiling(size * 1.2f * (settings.lineSpacing > 0 ? settings.lineSpacing : 1));
        }
    }
}
