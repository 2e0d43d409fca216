/*
 * Static entry point that collects state from every ISaveable behaviour in the loaded scenes,
 * inactive ones included, and persists it through the local and cloud handlers, or pushes stored
 * state back into them.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace SavingSystem {
    static class SaveSystem {
        private const string DEFAULT_FILE_NAME = "data";

        private static readonly ISaveHandler saveHandler = new AllSaveHandler(
            new LocalSaveHandler(),
            new CloudSaveHandler()
        );

        public static void Save(string fileName = DEFAULT_FILE_NAME) {
            // Reading first and overwriting only the fetched keys keeps the entries of saveables
            // that are not in the scene now.
            var read = saveHandler.Read(fileName);

            Fetch(read, GetAllSaveables());

            saveHandler.Write(read, fileName);
        }

        public static void Save(string fileName, ISaveable saveable) {
            var read = saveHandler.Read(fileName);

            Fetch(read, new List<ISaveable>() {saveable});

            saveHandler.Write(read, fileName);
        }

        public static void Load(string fileName = DEFAULT_FILE_NAME) {
            Dictionary<string, object> data = saveHandler.Read(fileName);
            Apply(data);
        }

        private static void Apply(IReadOnlyDictionary<string, object> data) {
            foreach (ISaveable saveable in GetAllSaveables()) {
                // Saveables without a stored entry keep their current state; a stored value that
                // is not a dictionary arrives as null through the as cast.
                if (data.TryGetValue(saveable.GetKey(), out var stateData)) {
                    saveable.Push(stateData as Dictionary<string, object>);
                }
            }
        }

        private static void Fetch(IDictionary<string, object> data, IEnumerable<ISaveable> saveables) {
            foreach (ISaveable saveable in saveables) {
                data[saveable.GetKey()] = saveable.Fetch();
            }
        }

        private static IEnumerable<ISaveable> GetAllSaveables() {
            // Passing true includes inactive objects.
            foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>(true)) {
                if (behaviour is ISaveable saveable) {
                    yield return saveable;
                }
            }
        }
    }
}
