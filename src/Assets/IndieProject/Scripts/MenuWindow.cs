/*
 * Wires the serialized button in Awake so each click asks the level loader for the configured
 * scene and then plays the optional clip at shop volume.
 */
using UnityEngine;
using Utility;

namespace UI {
    public class MenuWindow : MonoBehaviour {
        [SerializeField] private AudioClip audioClip;
        [SerializeField] private UnityEngine.UI.Button playButton;
        [SerializeField] private string sceneName;

        private void Awake() {
            playButton.onClick.AddListener(LoadScene);
        }

        private void LoadScene() {
            LevelLoader.Instance.GoToScene(sceneName);
            if (audioClip) {
                Audio.SoundManager.Play(audioClip, AudioVolumes.ShopVolume, false);
            }
        }
    }
}
