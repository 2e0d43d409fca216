/*
 * On start, shows a floating icon of the item most recently forged by the hero's
 * CyclopsItemUpgrade. It clones itemRenderer at this position with the item's sprite and fires
 * fxEffect. The icon then grows to scale 1.5 while rising one unit over 1.5 s, its sprite and
 * child text fade over 0.5 s, and the clone is destroyed. Nothing is shown when the hero data
 * cannot be saved or no item was forged.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class CyclopsItemUpgradeFeedback : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer itemRenderer;
    [SerializeField]
    private EffectBase fxEffect;

    private HeroDataRef heroDataRef;

    private void Awake()
    {
        heroDataRef = gameObject.GetComponentPlugged<HeroDataRef>();
    }

    private void Start()
    {
        if(!heroDataRef.CanSaveData)
            return;

        var item = heroDataRef.HeroData.GetComponent<CyclopsItemUpgrade>().LastForgedItem;

        if (!item)
            return;

        var fb = Instantiate(itemRenderer);
        fb.gameObject.SetActive(true);
        fb.transform.position = transform.position;
        fb.sprite = item.Sprite;
        var text = fb.GetComponentInChildren<TMP_Text>();

        fxEffect.Activate(null, null);
        
        // The first two Joins run scale and rise together. Append waits for both to finish, and
        // the last Join fades the text alongside the sprite.
        DOTween.Sequence()
            .Join(fb.transform.DOScale(1.5f, 1.5f))
            .Join(fb.transform.DOMoveY(fb.transform.position.y + 1f, 1.5f))
            .Append(fb.DOFade(0f, .5f))
            .Join(text.DOFade(0f, .5f))
            .OnComplete(() => {
                Destroy(fb.gameObject);
            })
            .Play();
    }
}
