// Plain stand-in for Unity's runtime statics: Time on a simulated clock, Input fed by Engine,
// Screen, Application, Debug (printed with its level), SceneManager, AsyncOperation, WaitForSeconds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta, unscaledDelta;
        internal static bool inFixed;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Inside FixedUpdate, Unity returns fixedTime. This stub returns the frame clock there
        /// too, so time does not follow the fixed steps.
        /// </summary>
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
        public static float unscaledDeltaTime => unscaledDelta;

        internal static void Advance(float unscaled)
        {
            unscaledDelta = unscaled;
            realtimeSinceStartup += unscaled;
            frameDelta = unscaled * timeScale;
            time += frameDelta;
        }

        internal static void Reset()
        {
            time = realtimeSinceStartup = frameDelta = unscaledDelta = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { None, Escape, T }

    public static class Input
    {
        static readonly List<Touch> frameTouches = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => frameTouches.Count;
        public static Touch[] touches => frameTouches.ToArray();
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Buttons other than 0 always give false, here and in GetMouseButtonUp. Unity also tracks
        /// the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        internal static void NextFrame()
        {
            frameTouches.Clear();
            keysDown.Clear();
            mouseDown = mouseUp = false;
        }

        internal static void Mouse(Vector2 pos, bool down)
        {
            mousePosition = pos;
            if (down) mouseDown = mouseHeld = true;
            else { mouseUp = mouseHeld; mouseHeld = false; }
        }

        internal static void Key(KeyCode key) => keysDown.Add(key);
        internal static void AddTouch(Touch touch) => frameTouches.Add(touch);

        internal static void Reset()
        {
            NextFrame();
            mouseHeld = false;
            mousePosition = Vector3.zero;
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width => Engine.ScreenWidth;
        public static int height => Engine.ScreenHeight;
        public static Resolution currentResolution => new Resolution { width = Engine.ScreenWidth, height = Engine.ScreenHeight };
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static SystemLanguage systemLanguage => Engine.Language;
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Log prints only when Engine.ShowDebugLog is set, while warnings and errors always
            // print. Unity logs all three.
            if (Engine.ShowDebugLog) Engine.Print("[Log] " + message);
        }
        public static void LogWarning(object message) => Engine.Print("[Warning] " + message);
        public static void LogError(object message) => Engine.Print("[Error] " + message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public bool allowSceneActivation = true;
        public float progress { get; private set; }
        internal void Progress() => progress = Mathf.Min(0.9f, progress + 0.45f);
        internal void Finish() => progress = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName };
            if (Engine.HasScene(sceneName)) Engine.pendingAsync = op;
            else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            return op;
        }
    }
}
