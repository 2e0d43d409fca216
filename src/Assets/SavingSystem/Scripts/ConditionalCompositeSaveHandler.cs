/*
 * Treats one handler as an optional primary that is used only while a condition holds, and the
 * other as a fallback that is always kept in sync. Writes and clears go to the primary first when
 * the condition is true, with its exceptions logged and swallowed, then always to the fallback.
 * Reads prefer the primary and fall back on an exception or an empty result. The condition is
 * evaluated afresh on every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SavingSystem {
    internal class ConditionalCompositeSaveHandler : ISaveHandler {
        private readonly Func<bool> conditionCallback;
        private readonly ISaveHandler successHandler;
        private readonly ISaveHandler failedHandler;

        public ConditionalCompositeSaveHandler(Func<bool> conditionCallback, ISaveHandler successHandler,
            ISaveHandler failedHandler) {
            this.conditionCallback = conditionCallback;
            this.successHandler = successHandler;
            this.failedHandler = failedHandler;
        }

        private ISaveHandler GetHandler() => conditionCallback() ? successHandler : failedHandler;

        public void Write(Dictionary<string, object> data, string fileName) {
            if (conditionCallback()) {
                try {
                    successHandler.Write(data, fileName);
                }
                catch (Exception) {
                    Debug.Log("Failed to write to cloud");
                }
            }

            failedHandler.Write(data, fileName);
        }

        public Dictionary<string, object> Read(string fileName) {
            if (conditionCallback()) {
                try {
                    var read = successHandler.Read(fileName);

                    if (read.Count == 0) {
                        // An empty result is routed through the catch so it shares the fallback
                        // path below.
                        throw new Exception();
                    }

                    return read;
                }
                catch (Exception) {
                    Debug.Log("Cloud vazia");
                }
            }

            return failedHandler.Read(fileName);
        }

        public void Clear(string fileName) {
            if (conditionCallback()) {
                try {
                    successHandler.Clear(fileName);
                }
                catch (Exception) {
                    Debug.Log("Failed to clear cloud");
                }
            }

            failedHandler.Clear(fileName);
        }
    }
}
