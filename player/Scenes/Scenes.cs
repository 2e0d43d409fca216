// The scenes of the build, made in code as the editor's scene files would hold them: the game's own
// components, wired as the scene wires them. Each scene is a [Scene] method of this class (one file a scene).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace Player
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class SceneAttribute : Attribute
    {
        internal readonly string Name;

        internal SceneAttribute(string name) => Name = name;
    }

    internal static partial class Scenes
    {
        // The build settings' scene list: build index 0 is the splash, 1 the core managers, 2 the menu; the other scenes follow.
        internal static readonly string[] BuildOrder = { "Splash", "Core", "Menu" };

        internal static void Register()
        {
            Dictionary<string, MethodInfo> builders = typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(m => m.GetCustomAttribute<SceneAttribute>() != null)
                .ToDictionary(m => m.GetCustomAttribute<SceneAttribute>().Name);
            SceneManager.BuildScenes = BuildOrder.Concat(builders.Keys.Except(BuildOrder)).ToArray();
            SceneManager.Builder = name =>
            {
                if (!builders.TryGetValue(name, out MethodInfo build)) return false;
                build.Invoke(null, null);
                return true;
            };
        }

        // Parts of a scene that another file builds: one job's objects in a scene that another job's file owns.
        static partial void MenuPools(UnityEngine.Transform canvas);   // hero and item pools, compendium, achievements
        static partial void FirstShopPools(UnityEngine.Transform canvas); // hero and item pools, in the first shop (after its bag and party)
        static partial void ShopMap(UnityEngine.Transform canvas);     // the map of nodes, in both shop scenes
        static partial void CombatBoss(UnityEngine.Transform root);    // the bosses' scene parts, in the combat scene
        static partial void ShopDreek(UnityEngine.Transform canvas);   // the Dreek gods' score, in the shop

        [Scene("Splash")]
        private static void Splash()
        {
            Build.Obj("Splash", null, typeof(UI.SplashScreen));
            // This build's event: none (the normal game); on the first start of each version it sets the events' keys.
            Build.Obj("EventSetter", null, typeof(EventSetter));
        }
    }
}
