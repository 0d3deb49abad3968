// Stand-in for the Unity engine: the player loop (driven by the host), Time, Input, Screen, Application, SystemInfo, Debug, Random. Plain .NET, draws nothing.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        // One frame: time, trigger contacts, Start, Update, coroutines, animation events, LateUpdate,
        // camera callbacks, OnGUI, then the end of frame (destroys, scene load).
        public static void RunFrame(float deltaTime)
        {
            EndOfFrame();   // a scene load asked for outside a frame (the host's first one)
            Time.Advance(deltaTime);
            Input.BeginFrame();
            Physics2D.Step();
            MonoBehaviour[] all = MonoBehaviour.s_All.ToArray();
            foreach (MonoBehaviour b in all)
            {
                if (!b.m_Live || b.m_Started) continue;
                b.m_Started = true;
                Magic.Call(b, "Start");
            }
            Each(all, "Update", true);
            Coroutine.ResumeAll();
            Animator.Step();
            Each(all, "LateUpdate", true);
            foreach (Camera cam in Object.FindObjectsOfType<Camera>())
            {
                if (!cam.enabled) continue;
                MonoBehaviour[] onCamera = cam.GetComponents<MonoBehaviour>();
                Each(onCamera, "OnPreRender", false);
                Each(onCamera, "OnPostRender", false);
            }
            GUILayout.BeginFrame();
            Each(all, "OnGUI", true);
            EndOfFrame();
        }

        static void Each(MonoBehaviour[] list, string message, bool startedOnly)
        {
            foreach (MonoBehaviour b in list)
                if (b.m_Live && (b.m_Started || !startedOnly)) Magic.Call(b, message);
        }

        static void EndOfFrame()
        {
            do Object.DestroyPending();
            while (SceneManager.LoadPending());
        }

        // OnApplicationQuit to every awake behaviour on an active object, then the prefs are written.
        public static void Quit()
        {
            foreach (MonoBehaviour b in MonoBehaviour.s_All.ToArray())
                if (b.m_Awoken && !b.m_Destroyed && b.m_GameObject.activeInHierarchy) Magic.Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // Destroys every object at once (OnDisable, OnDestroy) and starts time, input, screen, scene and
        // unsaved prefs afresh.
        public static void ResetWorld()
        {
            foreach (GameObject g in GameObject.s_All.ToArray())
                if (!g.m_Destroyed && g.transform.m_Parent == null) g.DestroyTree();
            Object.ClearPending();
            Coroutine.s_Running.Clear();
            GameObject.s_All.Clear();
            MonoBehaviour.s_All.Clear();
            Time.Reset();
            Input.Reset();
            Screen.SetResolution(1280, 720, true);
            SceneManager.Reset();
            PlayerPrefs.Reset();
        }
    }

    public static class Time
    {
        static float s_TimeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * s_TimeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
        }
    }

    // One pointer (mouse button 0 / a touch), set by the host; a press or release shows for one frame.
    public static partial class Input
    {
        static bool s_Held, s_PressedSince, s_ReleasedSince, s_Down, s_Up;

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;

        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }

        // Host: the pointer is (still) down or up at this screen position (pixels from the bottom-left).
        public static void SetMouse(bool down, Vector3 position)
        {
            mousePosition = position;
            if (down && !s_Held) s_PressedSince = true;
            if (!down && s_Held) s_ReleasedSince = true;
            s_Held = down;
        }

        internal static void BeginFrame()
        {
            s_Down = s_PressedSince;
            s_Up = s_ReleasedSince;
            s_PressedSince = s_ReleasedSince = false;
        }

        internal static void Reset()
        {
            s_Held = s_PressedSince = s_ReleasedSince = s_Down = s_Up = false;
            mousePosition = Vector3.zero;
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    // A landscape phone screen.
    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi { get { return 326f; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        // WOLF_SAVE_DIR if set, else <local application data>/WolfGame; created if missing.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("WOLF_SAVE_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WolfGame");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void OpenURL(string url) { Console.Out.WriteLine("[OpenURL] " + url); }
    }

    public static class SystemInfo
    {
        // Stable per machine and user.
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant(); }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine("[Warning] " + message); }
        public static void LogError(object message) { Console.Out.WriteLine("[Error] " + message); }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();

        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        // max excluded; min when the range is empty.
        public static int Range(int min, int max) { return max > min ? s_Random.Next(min, max) : min; }

        // Both ends included.
        public static float Range(float min, float max) { return min + (max - min) * (s_Random.Next(0x1000001) / (float)0x1000000); }
    }
}
