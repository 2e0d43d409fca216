// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes by name or build index, built by the start (player/).
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene : IEquatable<Scene>
    {
        internal static readonly Scene DontDestroyOnLoad = new Scene(-1, "DontDestroyOnLoad");

        internal readonly int m_Handle;
        private readonly string m_Name;

        internal Scene(int handle, string name)
        {
            m_Handle = handle;
            m_Name = name;
        }

        public string name => m_Name;

        public bool isLoaded => m_Handle == -1 || (m_Handle != 0 && m_Handle == SceneManager.s_Active.m_Handle);

        public bool Equals(Scene other) => m_Handle == other.m_Handle;

        public override bool Equals(object obj) => obj is Scene s && Equals(s);

        public override int GetHashCode() => m_Handle;

        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;

        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
    }

    public static class SceneManager
    {
        internal static Scene s_Active;
        private static int s_NextHandle = 1;

        // The scenes of the build settings, by build index (set by the start).
        internal static string[] BuildScenes = Array.Empty<string>();

        // Builds the objects of a scene by name (set by the start); false when it has no such scene.
        internal static Func<string, bool> Builder;

        internal static string s_Pending;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => s_Active;

        internal static void Reset()
        {
            s_Active = default;
            s_Pending = null;
            activeSceneChanged = null;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= BuildScenes.Length)
            {
                Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            LoadScene(BuildScenes[sceneBuildIndex]);
        }

        // As in a build: a scene that is not in the build settings is not loaded, and the active scene stays.
        public static void LoadScene(string sceneName)
        {
            if (Array.IndexOf(BuildScenes, sceneName) < 0)
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
                return;
            }
            s_Pending = sceneName;
        }

        // Unloads the active scene's objects, builds the next one and makes it active.
        internal static void LoadNow(string sceneName)
        {
            Scene previous = s_Active;
            Engine.UnloadScene(previous);
            s_Active = new Scene(s_NextHandle++, sceneName);
            using (Engine.Deferred())
            {
                if (Builder == null || !Builder(sceneName))
                    Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
            }
            activeSceneChanged?.Invoke(previous, s_Active);
        }
    }
}
