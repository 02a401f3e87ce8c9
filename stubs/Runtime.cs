// Stand-in for the Unity engine's runtime services (not the engine's code): time, input, screen,
// application, log, resources, scene loading, and the ad service (it only prints that an ad was shown).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameTime = 1f / 60f;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }

        internal static void Advance()
        {
            // Every frame lasts exactly 1/60 s scaled by timeScale; Unity measures deltaTime from
            // real frame time.
            deltaTime = FrameTime * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode
    {
        None, Space, Return, Escape,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude = Quaternion.identity;
    }

    /// <summary>Input for the next frame is queued by the host and cleared after it.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseDown = new HashSet<int>();
        static Touch[] touches = new Touch[0];
        public static readonly Gyroscope gyro = new Gyroscope();

        public static void QueueKeyUp(KeyCode key) { keysUp.Add(key); }
        public static void QueueMouseDown(int button) { mouseDown.Add(button); }
        public static void SetTouches(params Touch[] next) { touches = next; }

        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        internal static void EndFrame()
        {
            keysUp.Clear();
            mouseDown.Clear();
            touches = new Touch[0];
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Fixed value; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string dataPath { get { return Host.DataFolder; } }
        public static string streamingAssetsPath { get { return Path.Combine(Host.DataFolder, "StreamingAssets"); } }
        public static string loadedLevelName { get { return Host.SceneName; } }
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
        /// <summary>
        /// The load is requested at once and the returned operation carries no progress; in Unity
        /// the level loads in the background.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(int index) { SceneManager.LoadScene(index); return new AsyncOperation(); }
        public static void OpenURL(string url) { Host.Output("OpenURL: " + url); }

        public static void Quit()
        {
            Host.Output("Application.Quit");
            Host.QuitRequested = true;
        }
    }

    public class AsyncOperation { }

    public static class Debug
    {
        public static void Log(object message) { Host.Output("Log: " + message); }
        public static void LogWarning(object message) { Host.Output("Warning: " + message); }
        public static void LogError(object message) { Host.Output("Error: " + message); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Host.Resource(path); }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The load is applied after the current frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Host.RequestLoad(sceneBuildIndex); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Stand-in for the ad service: showing an ad only prints that one was shown.</summary>
    public static class Advertisement
    {
        public static void Show() { Host.Output("Advertisement: an ad was shown"); }
    }
}
