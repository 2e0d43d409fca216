/*
 * Drives one boss health bar: the localized name in two text fields, a colored fill whose amount
 * tracks health, and a slide-down exit that deactivates the bar.
 */
using DG.Tweening;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BossHPAux : MonoBehaviour
{
    [SerializeField]
    private Image barFill;

    [SerializeField]
    private TMP_Text text1;

    [SerializeField]
    private TMP_Text text2;

    public void SetName(string bossName)
    {
        // bossName serves as both the translation key and the fallback text, and both fields get
        // the same string.
        text1.text = LeanLocalization.GetTranslationText(bossName, "", bossName, true);
        text2.text = LeanLocalization.GetTranslationText(bossName, "", bossName, true);
    }

    public void SetUp(string bossName, Color color)
    {
        gameObject.SetActive(true);
        text1.text = LeanLocalization.GetTranslationText(bossName, "", bossName, true);
        text2.text = LeanLocalization.GetTranslationText(bossName, "", bossName, true);
        barFill.color = color;
    }

    public void SetHealth(float percentage)
    {
        // Expects a fraction; Unity clamps Image.fillAmount to 0..1.
        barFill.fillAmount = percentage;
    }

    public void SetColor(Color color)
    {
        barFill.color = color;
    }

    public void KillAnimation()
    {
        // The bar slides 75 units down over 1.5 seconds, then deactivates; nothing here moves it
        // back.
        transform
            .DOMove(transform.position + Vector3.down * 75f, 1.5f)
            .onComplete += () => gameObject.SetActive(false);
    }
}
