// Stand-in for Steamworks.SteamUserStats (Steamworks.NET, the Steam client's stats and achievements):
// kept in <persistentDataPath>/Steam/userstats.json, written when stats are stored or reset.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private sealed class UserStats
        {
            public Dictionary<string, int> Stats = new Dictionary<string, int>();
            public Dictionary<string, bool> Achievements = new Dictionary<string, bool>();
        }

        private static UserStats s_Stats;
        private static string s_File;

        private static UserStats Current
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "Steam", "userstats.json");
                if (s_Stats == null || s_File != file)
                {
                    s_File = file;
                    s_Stats = File.Exists(file)
                        ? JsonConvert.DeserializeObject<UserStats>(File.ReadAllText(file)) ?? new UserStats()
                        : new UserStats();
                }
                return s_Stats;
            }
        }

        private static void Write()
        {
            UserStats stats = Current;
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            File.WriteAllText(s_File, JsonConvert.SerializeObject(stats, Formatting.Indented));
        }

        // Forgets what was not stored (a new process reads the file again).
        internal static void Reload() => s_Stats = null;

        /// <summary>
        /// Any stat name is stored and true returned in this stub; Steam returns false for a name
        /// the app does not define.
        /// </summary>
        public static bool SetStat(string pchName, int nData)
        {
            Current.Stats[pchName] = nData;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            // An unknown name reads as not achieved and still gives true here; Steam returns false
            // for it.
            Current.Achievements.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            Current.Achievements[pchName] = true;
            return true;
        }

        public static bool StoreStats()
        {
            Write();
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            Current.Stats.Clear();
            if (bAchievementsToo) Current.Achievements.Clear();
            Write();
            return true;
        }
    }
}
