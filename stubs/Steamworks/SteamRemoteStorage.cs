// Stand-in for Steamworks.SteamRemoteStorage (Steamworks.NET, the Steam client's cloud files):
// the files live in the local folder <persistentDataPath>/Steam/remote/.
using System;
using System.IO;
using UnityEngine;

namespace Steamworks
{
    public static class SteamRemoteStorage
    {
        private static string PathOf(string pchFile)
        {
            string folder = Path.Combine(Application.persistentDataPath, "Steam", "remote");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, pchFile);
        }

        public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
        {
            // This stub returns true for every write and lets a disk error throw; Steam's
            // FileWrite reports a failed write by returning false.
            using (FileStream stream = File.Create(PathOf(pchFile))) stream.Write(pvData, 0, cubData);
            return true;
        }

        public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
        {
            string file = PathOf(pchFile);
            if (!File.Exists(file)) return 0;
            byte[] data = File.ReadAllBytes(file);
            int count = Math.Min(Math.Min(cubDataToRead, data.Length), pvData.Length);
            Array.Copy(data, pvData, count);
            return count;
        }

        public static bool FileExists(string pchFile) => File.Exists(PathOf(pchFile));

        public static int GetFileSize(string pchFile)
        {
            string file = PathOf(pchFile);
            return File.Exists(file) ? (int)new FileInfo(file).Length : 0;
        }

        public static bool FileDelete(string pchFile)
        {
            string file = PathOf(pchFile);
            if (!File.Exists(file)) return false;
            File.Delete(file);
            return true;
        }
    }
}
