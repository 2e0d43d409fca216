/*
 * Fans every save operation out to a fixed list of handlers in the order given.
 */
using System.Collections.Generic;

namespace SavingSystem {
    internal class AllSaveHandler : ISaveHandler {
        private ISaveHandler[] handlers;

        public AllSaveHandler(params ISaveHandler[] handlers) {
            this.handlers = handlers;
        }

        public void Clear(string fileName) {
            foreach (ISaveHandler handler in handlers) {
                handler.Clear(fileName);
            }
        }

        public Dictionary<string, object> Read(string fileName) {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();

            // Results are merged key by key, so a later handler's value wins: with local then
            // cloud, a key present in both takes the cloud value.
            foreach (var handler in handlers) {
                foreach (KeyValuePair<string,object> entry in handler.Read(fileName)) {
                    dictionary[entry.Key] = entry.Value;
                }
            }

            return dictionary;
        }

        public void Write(Dictionary<string, object> data, string fileName) {
            foreach (ISaveHandler handler in handlers) {
                // A throwing handler stops the remaining ones from being written.
                handler.Write(data,fileName);
            } 
        }
    }
}
