// Test helper: a fresh game in this process, as a new start of the player would have it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Tests share the engine, the statics, PlayerPrefs and the data-path variable, so the assembly
    /// attribute makes them run one at a time.
    /// </summary>
    internal static class Game
    {
        // The game's static fields as a new process has them, read once before any game code runs.
        private static Dictionary<FieldInfo, object> s_Initial;

        // Forgets the engine's objects and the game's static state, and points the data folder at a new empty one.
        internal static string Fresh()
        {
            // Each call gets its own folder, a GUID in "N" form (32 hex digits, no dashes), under
            // the temp path.
            string path = Path.Combine(Path.GetTempPath(), "justking-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("JUSTKING_DATA_PATH", path);
            // The game is reset after the variable is set, so the fresh state sees the new folder.
            Restart();
            return path;
        }

        // A new process on the same data folder: the engine and every static of the game's scripts start anew.
        internal static void Restart()
        {
            Engine.Reset();
            // The snapshot is taken only on the first call: later calls would read values earlier
            // tests changed.
            if (s_Initial == null)
            {
                s_Initial = new Dictionary<FieldInfo, object>();
                // Open generic types are skipped, since their static fields cannot be read without
                // type arguments.
                foreach (Type type in typeof(CombatManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
                {
                    // The static constructor runs before the fields are read, so the snapshot
                    // holds initialized values.
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) s_Initial[f] = f.GetValue(null);
                }
            }
            // Every restore gets its own copy, so the snapshot itself is never changed by a run.
            foreach (KeyValuePair<FieldInfo, object> pair in s_Initial) pair.Key.SetValue(null, Copy(pair.Value));
        }

        // The game started as the player starts it, up to the menu.
        internal static void Boot()
        {
            Player.Program.Boot();
            Player.Frames.Run(120);
            Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        // Typed commands, each taken by the player.
        internal static void Run(params string[] commands)
        {
            // A command that Execute reports as failed fails the test.
            foreach (string command in commands) Assert.True(Player.Commands.Execute(command));
        }

        // From the menu: a new run in the Forest, its first hero picked in the first shop, and the map opened.
        internal static void NewRunToTheMap()
        {
            Run("click Canvas/MainMenu/NewRun", "wait 1", "click Canvas/World/Zones/Forest", "wait 1", "click Canvas/World/Play", "wait 1");
            Assert.Equal("Shop Rework First", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Run("click Canvas/Shop/PickRandom", "wait 1", "click Canvas/Go", "wait 1");
        }

        // Fells every enemy unit as it appears until the fight's end screen shows.
        internal static void FellEnemiesUntilTheEnd()
        {
            // At most 3600 frames; every enemy-team unit (team 2) takes 1000 damage each frame
            // until the end screen appears.
            for (int f = 0; f < 3600 && !UnityEngine.Object.FindObjectOfType<EndCombatHudController>(); f++)
            {
                foreach (Health enemy in UnityEngine.Object.FindObjectsOfType<Health>()
                             .Where(h => h.GetComponent<EntityController>().Team == 2 && h.GetComponent<EntityController>().Type == EntityType.Unit))
                    enemy.TakeDamage(new DamagePayload(1000));
                Player.Frames.Run(1);
            }
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<EndCombatHudController>());
        }

        // Wins the fight (the content's first hero alone does not win the first fight), then leaves it through the end
        // screen's Continue.
        internal static void WinFight()
        {
            FellEnemiesUntilTheEnd();
            Run("click EndCombatScreen(Clone)/Panel/Continue");
            Player.Frames.Run(60);
        }

        // The text an object shows.
        internal static string Text(string path) => Player.Commands.Find(path).GetComponent<TMPro.TMP_Text>().text;

        // A collection is copied so that what one run adds to it is not seen by the next.
        private static object Copy(object value)
        {
            // Arrays are cloned shallowly: their elements stay shared.
            if (value is Array array) return array.Clone();
            // Null and non-collections are returned as they are.
            if (!(value is ICollection) && !(value?.GetType().GetInterface("ICollection`1") != null)) return value;
            // A one-argument constructor that takes the collection itself copies it, e.g.
            // List<T>(IEnumerable<T>); an int capacity constructor is excluded.
            ConstructorInfo copy = value.GetType().GetConstructors()
                .FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsInstanceOfType(value)
                                     && c.GetParameters()[0].ParameterType != typeof(int));
            // Without such a constructor the same instance is shared between runs.
            return copy != null ? copy.Invoke(new[] { value }) : value;
        }
    }
}
