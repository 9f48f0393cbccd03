// Stands in for the Unity engine's Resources, Application, Debug, WWW, Screen and immediate-mode GUI (draws nothing;
// a button reports the press the host made for this frame).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Looks up the host's asset table by exact path instead of loading from Resources folders.
        /// An asset that was destroyed gives null.
        /// </summary>
        public static Object Load(string path) => Scene.assets.TryGetValue(path, out var o) && !o.destroyed ? o : null;
        public static Object Load(string path, Type type) { var o = Load(path); return o != null && type.IsInstanceOfType(o) ? o : null; }
        public static Object[] LoadAll(string path) => Scene.assets.Keys.Where(k => k.StartsWith(path + "/")).Select(k => Load(k)).Where(o => o != null).ToArray();
    }

    public static class Application
    {
        static string streaming, persistent;
        /// <summary>
        /// This is always true here, unlike Unity, which gives false in the editor outside play
        /// mode.
        /// </summary>
        public static bool isPlaying => true;
        public static string streamingAssetsPath
        {
            get
            {
                if (streaming != null) return streaming;
                for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                {
                    var p = Path.Combine(d.FullName, "src", "Assets", "StreamingAssets");
                    if (Directory.Exists(p)) return streaming = p;
                }
                return streaming = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            }
            // This setter exists only in this stub; Unity's path is read-only. The same holds for
            // persistentDataPath below.
            set => streaming = value;
        }
        public static string persistentDataPath
        {
            get => persistent ?? (persistent = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "PersistentData")).FullName);
            set => persistent = Directory.CreateDirectory(value).FullName;
        }
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here, while in Unity they are read-only properties that
        /// give the real screen size.
        /// </summary>
        public static int width = 1024, height = 768;
    }

    public sealed class WWW
    {
        public string text = "", error;
        public WWW(string url)
        {
            try { text = File.ReadAllText(url.StartsWith("file://") ? url.Substring(7) : url); }
            catch (Exception e) { error = e.Message; }
        }
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { }
    }

    public class GUISkin : Object
    {
        public GUIStyle button = new GUIStyle();
    }

    public sealed class GUILayoutOption { }

    public static class GUI
    {
        internal static string pendingPress, pendingText, pressed, typed;
        internal static int pendingField, typedField, fields;
        public delegate void WindowFunction(int id);
        public static Color backgroundColor = Color.white;
        public static GUISkin skin = new GUISkin();

        internal static void BeginFrame()
        {
            pressed = pendingPress; typed = pendingText; typedField = pendingField;
            pendingPress = pendingText = null; pendingField = fields = 0;
        }
        // the typed text goes to the aimed field (n-th drawn this frame) or, if none is aimed, to every field
        internal static string Field(string text) => typed != null && (typedField == 0 || typedField == ++fields) ? typed : text;
        internal static bool Press(string label)
        {
            if (pressed == null || label != pressed) return false;
            pressed = null;
            return true;
        }
        internal static string Label(Object content) => content?.name;

        public static Rect Window(int id, Rect rect, WindowFunction func, string title)
        {
            func(id);
            return rect;
        }
        public static void DragWindow() { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float w) => new GUILayoutOption();
        public static GUILayoutOption Height(float h) => new GUILayoutOption();
        public static bool Button(string text, params GUILayoutOption[] o) => GUI.Press(text);
        public static bool Button(Texture image, params GUILayoutOption[] o) => GUI.Press(GUI.Label(image));
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] o) => GUI.Press(text);
        public static void Label(string text, params GUILayoutOption[] o) { }
        public static void Label(Texture image, params GUILayoutOption[] o) { }
        public static void Box(string text, params GUILayoutOption[] o) { }
        public static string TextField(string text, params GUILayoutOption[] o) => GUI.Field(text);
        public static string TextArea(string text, params GUILayoutOption[] o) => GUI.Field(text);
        public static float HorizontalSlider(float value, float left, float right, params GUILayoutOption[] o) => value;
        public static bool Toggle(bool value, string text, params GUILayoutOption[] o) => GUI.Press(text) ? !value : value;
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] o) => Choice(selected, texts);
        public static int SelectionGrid(int selected, Texture[] images, int xCount, params GUILayoutOption[] o) => Choice(selected, Array.ConvertAll(images, GUI.Label));
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] o) => Choice(selected, texts);
        static int Choice(int selected, string[] texts)
        {
            for (int i = 0; i < texts.Length; i++) if (GUI.Press(texts[i])) return i;
            return selected;
        }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] o) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] o) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 position, params GUILayoutOption[] o) => position;
        public static void EndScrollView() { }
    }
}
