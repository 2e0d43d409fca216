// The scenes of the build, made in code as the editor's scene files would hold them: the game's own
// components, wired as the scene wires them. Build index 0 is the splash, 1 the core managers, 2 the menu.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    internal static partial class Scenes
    {
        private static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>
        {
            ["Splash"] = BuildSplash,
        };

        internal static void Register()
        {
            SceneManager.BuildScenes = new[] { "Splash", "Core", "Menu" };
            SceneManager.Builder = name =>
            {
                if (!s_Builders.TryGetValue(name, out Action build)) return false;
                build();
                return true;
            };
        }

        private static void BuildSplash()
        {
            new GameObject("Splash", typeof(UI.SplashScreen));
        }
    }
}
