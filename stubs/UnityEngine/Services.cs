// Stand-in for the Unity engine's device and application services: input, player prefs (kept in
// memory), application, quality settings, system info, microphone, debug log and scene manager.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape
    }

    public struct Touch
    {
        public int fingerId;
    }

    public static class Input
    {
        // Pressed by the host for the next frame.
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        public static readonly List<Touch> Touches = new List<Touch>();
        public static int touchCount => Touches.Count;

        public static bool GetKeyDown(KeyCode key) => KeysDown.Contains(key);
        public static Touch GetTouch(int index) => Touches[index];
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var value) ? (int)value : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var value) ? (string)value : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();
    }

    public static class Application
    {
        public static string productName = "Talking Pet";
        public static string identifier = "com.example.talkingcat";
        public static int targetFrameRate = -1;
        // Remembered for the host: the last page opened, and whether the game quit.
        public static string OpenedURL;
        public static bool HasQuit;

        public static void OpenURL(string url) => OpenedURL = url;
        public static void Quit() => HasQuit = true;
    }

    public enum ShadowQuality
    {
        Disable,
        All
    }

    public enum ShadowResolution
    {
        Low,
        Medium,
        High
    }

    public static class QualitySettings
    {
        public static ShadowQuality shadows = ShadowQuality.All;
        public static ShadowResolution shadowResolution = ShadowResolution.Medium;
        public static float lodBias = 1;
    }

    public static class SystemInfo
    {
        public static string graphicsDeviceVersion = "OpenGL ES 3.0";
    }

    public static class Microphone
    {
        public static string[] devices = new string[0];
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogWarning(object message) => System.Console.WriteLine("Warning: " + message);
        public static void LogError(object message, Object context) => System.Console.WriteLine("Error: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // Loading a scene makes it the active one; the objects stay as the host built them.
    public static class SceneManager
    {
        private static Scene active;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => active = new Scene { name = sceneName };
        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        // The fingers whose touch the host puts over the interface.
        public readonly HashSet<int> FingersOverUI = new HashSet<int>();

        public bool IsPointerOverGameObject(int pointerId) => FingersOverUI.Contains(pointerId);
    }
}
