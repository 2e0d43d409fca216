using UnityEngine;

namespace Utility {
    public class DestroyAfterSeconds : MonoBehaviour {
        public float Seconds;

        // Start, so a Seconds set right after AddComponent counts.
        private void Start() {
            Destroy(gameObject, Seconds);
        }
    }
}
