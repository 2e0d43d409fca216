// Stand-in for UnityEngine.Application and Debug (Unity engine): data path, version, quit, URL, console log.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // The folder for saves and PlayerPrefs: $JUSTKING_DATA_PATH, else the user's Unity data folder.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("JUSTKING_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "JustKing");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // The build's version (its player settings), set by the start.
        public static string version { get; internal set; }

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() => Engine.QuitRequested = true;

        public static void OpenURL(string url) => Debug.Log($"[Application] OpenURL {url}");
    }

    public static class Debug
    {
        internal static TextWriter Out = Console.Out;

        public static void Log(object message) => Out.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);

        internal static void LogWarning(object message) => Console.Error.WriteLine(message);
    }
}
