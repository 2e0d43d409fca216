/*
 * Lets the splash scene render for four frames, then loads the scene at build index 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UI {
    public class SplashScreen : MonoBehaviour {
        private IEnumerator Start() {
            // Kept false; set true to print a trace at each frame step.
            bool debugFlag = false;
            if (debugFlag) {
                print("SplashScreen Start");
            }
            yield return null;
            if (debugFlag) {
                print("SplashScreen 1");
            }
            yield return null;
            if (debugFlag) {
                print("SplashScreen 2");
            }
            yield return null;
            if (debugFlag) {
                print("SplashScreen 3");
            }
            yield return null;
            if (debugFlag) {
                print("SplashScreen Final");
            }
            // The index refers to the build settings order.
            SceneManager.LoadScene(1);
        }
    }
}
