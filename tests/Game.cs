// Test helper: a fresh game in this process, as a new start of the player would have it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    internal static class Game
    {
        // Forgets the engine's objects and the game's static state, and points the data folder at a new empty one.
        internal static string Fresh()
        {
            string path = Path.Combine(Path.GetTempPath(), "justking-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("JUSTKING_DATA_PATH", path);
            Restart();
            return path;
        }

        // A new process on the same data folder: the engine and every static of the game's scripts start anew.
        internal static void Restart()
        {
            Engine.Reset();
            foreach (Type type in typeof(CombatManager).Assembly.GetTypes())
            {
                FieldInfo[] statics = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                // A type with static readonly fields keeps them: the runtime doesn't let them be set again.
                if (type.IsGenericTypeDefinition || statics.Any(f => f.IsInitOnly)) continue;
                foreach (FieldInfo f in statics)
                    if (!f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                type.TypeInitializer?.Invoke(null, null);
            }
        }
    }
}
