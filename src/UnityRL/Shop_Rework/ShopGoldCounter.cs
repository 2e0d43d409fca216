/*
 * Shows ShopData's gold in a text field and keeps it current through OnGoldChange, or shows the
 * localized "maxGold" text in creative mode.
 */
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopGoldCounter : MonoBehaviour
{
    [SerializeField] TMP_Text text;

    private bool started;

    void Start()
    {
        SetText(ShopData.Instance.Gold);
        ShopData.Instance.OnGoldChange += SetText;
        started = true;
    }

    private void OnEnable()
    {
        // OnEnable runs before Start on the first enable, so this flag stops that first call from
        // subscribing a second time. Later re-enables refresh the text and subscribe again.
        if (!started) return;
        SetText(ShopData.Instance.Gold);
        ShopData.Instance.OnGoldChange += SetText;
    }

    private void OnDisable()
    {
        ShopData.Instance.OnGoldChange -= SetText;
    }

    void SetText(int value)
    {
        if (PlayerPrefs.GetInt("CreativeMode", 0) == 1)
        {
            text.text = LeanLocalization.GetTranslationText("maxGold");
            return;
        }

        text.text = value.ToString() + "¢";
    }
}
