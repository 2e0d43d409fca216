/*
 * Shows an achievement popup. SetupAchievementNotification fills both icons and the two texts from
 * localization keys. Start plays a scale sequence (squash, overshoot, a hold of about four
 * seconds, then collapse) with an optional sound, and destroys the object when it ends. TryDismiss
 * jumps straight to the collapse. On destroy, the first entry of the manager's notificationList is
 * removed, so that list is treated as a queue with this popup at its front.
 */
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Audio;
/// <summary>
/// Controlled by AchievementNotification Prefab, invokes itself during level start = start to be displayed on the ui
/// controlls the animation of the achievement appearing
/// despawns slowly
/// </summary>
public class AchievementNotification : MonoBehaviour
{
    [Range(0f, 1f)]
    [SerializeField] private float sfxVolume = 1;
    [SerializeField] private Image iconL;
    [SerializeField] private Image iconR;
    [SerializeField] private Canvas canvas;

    [SerializeField] private TMP_Text title;
    [SerializeField] private TMP_Text subTitle;

    [SerializeField] private AudioClip sfx;

    private void Start()
    {
        canvas.worldCamera = Camera.main;

        // The search includes this object itself, so d is its own RectTransform if it has one.
        // Later scale targets multiply by its starting x scale.
        var d = GetComponentInChildren<RectTransform>();
        var _scale = d.localScale.x;

        DOTween.Sequence().Append(transform.DOScale(new Vector3(0.8f, 0.8f, .8f), .1f)).Join(d.DOScale(new Vector3(0.8f * _scale, 1.0f * _scale, 0.8f * _scale), .1f))
        .Append(transform.DOScale(new Vector3(1.1f, 1.2f, 0.0f), .3f)).Join(d.DOScale(new Vector3(1.1f * _scale, 1.0f * _scale, 0.0f), .3f))
        .Append(transform.DOScale(new Vector3(1f, 1f, 0.0f), 4f)).Join(d.DOScale(new Vector3(1f * _scale, 1.0f * _scale, 0.0f), 4f))
        .Append(transform.DOScale(new Vector3(0.8f, 0f, 0f), .5f)).Join(d.DOScale(new Vector3(.8f * _scale, 1.0f * _scale, 0.0f), .5f))
        .OnComplete(() => 
                        {
                            Destroy(gameObject);
                        }
        );

        if (sfx)
        {
            SoundManager.Play(sfx, sfxVolume * AudioVolumes.EffectVolume);
        }
    }
    private void OnDestroy()
    {
        // Assumes this popup is the list's first entry. An empty list makes RemoveAt throw.
        AchievementManager.Instance.notificationList.RemoveAt(0);
    }
    public void SetupAchievementNotification(AchievementDatas _ach)
    {        
        iconL.sprite = _ach.Sprite;
        iconR.sprite = _ach.Sprite;

        // The name's last character is dropped, so a name "Speed1" gives the key "achTitle_Speed".
        // An empty name makes Substring throw.
        string key = "achTitle_" + _ach.Name.Substring(0, _ach.Name.Length - 1);
        string localizedText = Lean.Localization.LeanLocalization.GetTranslationText(key);
        title.text = localizedText;

        key = "achUnlock_" + _ach.Name.Substring(0, _ach.Name.Length - 1);
        localizedText = Lean.Localization.LeanLocalization.GetTranslationText(key);
        subTitle.text = localizedText;
    }     

    /// <summary>
    /// Plays only the 0.5 second collapse and then destroys the object, which also triggers the
    /// list removal in OnDestroy.
    /// </summary>
    public void TryDismiss()
    {
        transform.DOKill(false);
        var d = GetComponentInChildren<RectTransform>();
        var _scale = d.localScale.x;

        DOTween.Sequence().Append(transform.DOScale(new Vector3(0.8f, 0f, 0f), .5f)).Join(d.DOScale(new Vector3(.8f * _scale, 1.0f * _scale, 0.0f), .5f)).OnComplete(() => { Destroy(gameObject); });
    }
}
