/*
 * Binds four sliders to the shared volumes in AudioVolumes. Each slider starts at the current
 * value, and every change writes the static field, saves it under its PlayerPrefs key and fires
 * OnAnyChange so listeners can rescale.
 */
using Audio;
using UnityEngine;
using UnityEngine.UI;

public class AudioPanelUI : MonoBehaviour
{
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider effectSlider;
    [SerializeField] private Slider shopSlider;
    [SerializeField] private Slider bardSlider;

    private void Start()
    {
         // The values are set before the listeners are added, so these first assignments do not
         // trigger the save logic. The music slider starts from MusicManager.Volume rather than
         // AudioVolumes.MusicVolume.
         musicSlider.value = MusicManager.Volume;
         
        musicSlider.onValueChanged.AddListener(volume =>
        {
            MusicManager.SetVolume(volume);
            AudioVolumes.MusicVolume = volume;
            PlayerPrefs.SetFloat("MusicVolume", volume);
            AudioVolumes.OnAnyChange?.Invoke();
        });

         effectSlider.value = AudioVolumes.EffectVolume;
        effectSlider.onValueChanged.AddListener(volume =>
        {
            AudioVolumes.EffectVolume = volume;
            PlayerPrefs.SetFloat("EffectVolume", volume);
            AudioVolumes.OnAnyChange?.Invoke();
        });

        shopSlider.value = AudioVolumes.ShopVolume;
        shopSlider.onValueChanged.AddListener(volume =>
        {
            AudioVolumes.ShopVolume = volume;
            PlayerPrefs.SetFloat("ShopVolume", volume);
            AudioVolumes.OnAnyChange?.Invoke();
        });
        
        bardSlider.value = AudioVolumes.BardVolume;
        bardSlider.onValueChanged.AddListener(volume =>
        {
            AudioVolumes.BardVolume = volume;
            PlayerPrefs.SetFloat("BardVolume", volume);
            AudioVolumes.OnAnyChange?.Invoke();
        });
    }
}
