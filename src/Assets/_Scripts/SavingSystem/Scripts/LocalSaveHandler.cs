/*
 * Saves a string-keyed dictionary as one binary file per name under Saves in the persistent data
 * folder. Write replaces the file, Read returns an empty dictionary if none exists, and Clear
 * deletes it.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace SavingSystem {
    internal class LocalSaveHandler : ISaveHandler {
        public void Write(Dictionary<string, object> data, string fileName) {
            Directory.CreateDirectory(Path.GetDirectoryName(GetFullPath(fileName)));
            // FileMode.Create truncates an existing file, so each write replaces the whole save.
            using (FileStream stream = File.Open(GetFullPath(fileName), FileMode.Create)) {
                new BinaryFormatter().Serialize(stream, data);
            }
        }

        public Dictionary<string, object> Read(string fileName) {
            string path = GetFullPath(fileName);

            if (!File.Exists(path)) {
                return new Dictionary<string, object>();
            }

            using (FileStream stream = File.Open(path, FileMode.Open)) {
                // The binder maps stored type names while reading, and the cast throws if the file
                // holds another type.
                return (Dictionary<string, object>) new BinaryFormatter { Binder = new WickedLocalSave.LegacySaveBinder() }.Deserialize(stream);
            }
        }

        public void Clear(string fileName) {
            string path = GetFullPath(fileName);

            if (!File.Exists(path)) {
                return;
            }

            File.Delete(path);
        }

        private static string GetFullPath(string fileName) {
            // For example, "slot1" becomes Saves/slot1.king.
            return Path.Combine(Application.persistentDataPath, "Saves", fileName + ".king");
        }
    }
}
