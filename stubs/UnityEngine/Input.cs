// Stand-in for the game engine's Input, Time, Screen and Application (UnityEngine); the values are
// set by the host (EngineHost). Plain working replacement, not the vendor's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
        public Vector2 position { get; internal set; }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Input
    {
        internal static Vector3 mouse = Vector3.zero;
        internal static bool[] buttonDown = new bool[3];
        internal static List<Touch> touches = new List<Touch>();

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < buttonDown.Length && buttonDown[button];
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        internal static void Clear()
        {
            for (int i = 0; i < buttonDown.Length; i++)
                buttonDown[i] = false;
            touches.Clear();
        }
    }

    public static class Time
    {
        internal static double scaledTime;
        internal static float step;
        internal static float scaledStep;
        internal static int frame;

        public static float timeScale { get; set; } = 1f;

        public static float deltaTime
        {
            get { return scaledStep; }
        }

        public static float unscaledDeltaTime
        {
            get { return step; }
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class Application
    {
        internal static string requestedLevel;

        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsPlayer;

        // No scenes are loaded here: the name is recorded for the host (EngineHost.RequestedScene).
        public static void LoadLevel(string name)
        {
            requestedLevel = name;
        }
    }
}
