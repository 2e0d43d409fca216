/*
 * One instance per T: Awake keeps the first and destroys a later duplicate's whole GameObject;
 * GetInstance searches the scene when none is registered yet.
 */
using UnityEngine;

namespace Utility {
    public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour {
        private static T instance;

        public static T GetInstance() {
            if (instance == null) {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }

        protected virtual void Awake() {
            if (instance != null && instance != this) {
                Destroy(gameObject);
                return;
            }
            instance = this as T;
        }
    }
}
