// Stand-in for the Flurry analytics service: no data is sent; it remembers the log level and the
// keys a session started with.
using UnityEngine;

namespace Analytics
{
    public enum LogLevel
    {
        None,
        All
    }

    public interface IAnalytics
    {
        void SetLogLevel(LogLevel logLevel);
        void StartSession(string iOSApiKey, string androidApiKey);
    }

    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour, new()
    {
        public static T Instance => FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
    }

    public class Flurry : MonoSingleton<Flurry>, IAnalytics
    {
        public LogLevel Level;
        public string IOSKey, AndroidKey;

        public void SetLogLevel(LogLevel logLevel) => Level = logLevel;

        public void StartSession(string iOSApiKey, string androidApiKey)
        {
            IOSKey = iOSApiKey;
            AndroidKey = androidApiKey;
        }
    }
}
