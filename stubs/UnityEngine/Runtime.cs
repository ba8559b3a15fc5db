// Stand-in for the Unity engine's runtime services (Time, Input, Screen, Application, Debug,
// QualitySettings) and its immediate-mode GUI: GUI records what it draws for the host to print.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public enum FontStyle
    {
        Normal,
        Bold
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>
    /// The host sets the pointer between frames; each frame takes at most one press or release
    /// from the queue. On Android the held pointer is also the one touch.
    /// </summary>
    public static class Input
    {
        private static readonly Queue<bool> presses = new Queue<bool>();
        private static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static bool held;
        private static bool down;
        private static bool up;

        public static Vector3 mousePosition { get; set; }

        public static void Press(bool pressed)
        {
            presses.Enqueue(pressed);
        }

        public static void ReleaseKey(KeyCode key)
        {
            pendingKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            down = up = false;
            if (presses.Count > 0)
            {
                bool pressed = presses.Dequeue();
                down = pressed && !held;
                up = !pressed && held;
                held = pressed;
            }
            keysUp.Clear();
            keysUp.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        public static Touch[] touches
        {
            get
            {
                return held && Application.platform == RuntimePlatform.Android ? new[] { new Touch { position = mousePosition } } : new Touch[0];
            }
        }

        public static int touchCount { get { return touches.Length; } }
    }

    public static class Screen
    {
        public static int width { get; set; } = 800;
        public static int height { get; set; } = 480;
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; }
        public static string persistentDataPath { get; set; }
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// The level is built at the end of the frame, after every scene object is destroyed.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Engine.RequestLevel(index);
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log(message == null ? "Null" : message.ToString());
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public FontStyle fontStyle;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin : Object
    {
    }

    /// <summary>
    /// Records each label, button and texture of the last OnGUI pass as its kind, screen rect
    /// (y down from the top) and text.
    /// </summary>
    public static class GUI
    {
        public class Drawn
        {
            public string Kind;
            public Rect Rect;
            public string Text;

            public override string ToString()
            {
                return Kind + " " + Rect + (Text == null ? "" : " " + Text.Replace(Environment.NewLine, " | "));
            }
        }

        public static readonly List<Drawn> LastPass = new List<Drawn>();

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        internal static void BeginPass()
        {
            LastPass.Clear();
        }

        public static void Label(Rect position, string text)
        {
            LastPass.Add(new Drawn { Kind = "label", Rect = position, Text = text });
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Label(position, text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            LastPass.Add(new Drawn { Kind = "texture", Rect = position });
        }

        /// <summary>
        /// True in the frame in which the mouse button is released inside the rect.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            LastPass.Add(new Drawn { Kind = "button", Rect = position, Text = text });
            var p = Input.mousePosition;
            return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(p.x, Screen.height - p.y));
        }
    }
}
