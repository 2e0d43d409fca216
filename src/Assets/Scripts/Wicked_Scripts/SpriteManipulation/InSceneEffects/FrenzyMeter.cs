/*
 * Shows the frenzy rank: ranks from 1 to the sprite count pick a sprite and sound at rank minus
 * one, zero or less hides the display, and ranks beyond the sprite count show the ssscore object
 * with the last sound.
 */
using Audio;
using UnityEngine;
using UnityEngine.UI;

public class FrenzyMeter : MonoBehaviour
{
    [SerializeField] private Sprite[] scores;
    [SerializeField] private AudioClip[] sounds;
    [SerializeField] private Image scoreImage;
    [SerializeField] private GameObject ssscore;
    [SerializeField] private RectTransform fireTransform;
    public void SetScore(int rank)
    {
        // sounds needs at least as many entries as scores, since both are indexed by rank minus
        // one.
        if (rank <= scores.Length)
        {
            // Fire scale is 0.8 at rank 1, full at the top sprite rank and 0.9 in between; with
            // five sprites, rank 3 gives 0.9 and sprite index 2.
            if (rank == 1)
            {
                fireTransform.localScale = Vector3.one * 0.8f;
            }
            else if (rank == scores.Length)
            {
                fireTransform.localScale = Vector3.one * 1f;
            }
            else
            {
                fireTransform.localScale = Vector3.one * 0.9f;
            }

            if (rank > 0)
            {
                fireTransform.gameObject.SetActive(true);
                ssscore.SetActive(false);
                scoreImage.gameObject.SetActive(true);
                scoreImage.sprite = scores[rank - 1];
                SoundManager.Play(sounds[rank - 1], AudioVolumes.EffectVolume);
            }
            else
            {
                fireTransform.gameObject.SetActive(false);
                scoreImage.gameObject.SetActive(false);
                ssscore.SetActive(false);
            }
        }
        else
        {
            fireTransform.localScale = Vector3.one * 1f;
            ssscore.SetActive(true);
            scoreImage.gameObject.SetActive(false);
            SoundManager.Play(sounds[sounds.Length - 1], AudioVolumes.EffectVolume);
        }
    }
}
