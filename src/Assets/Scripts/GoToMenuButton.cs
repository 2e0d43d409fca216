/*
 * Loads the scene with build index sceneToGo, which defaults to 2, when the button calls GoToMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToMenuButton : MonoBehaviour {
    [SerializeField] int sceneToGo = 2;

    public void GoToMenu() {
        SceneManager.LoadScene(sceneToGo);
    }
}
