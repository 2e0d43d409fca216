/*
 * Shows a hero's progress in a slot: a row of dots, one per token needed for a level, with held
 * tokens in the default color and missing ones black, plus a rank sprite chosen by level.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SlotLevel : MonoBehaviour
{
    [SerializeField] private Image rankImage;
    [SerializeField] private Sprite[] rankImages;
    [SerializeField] private TMP_Text tokensText;

    public void SetUp(HeroData heroData)
    {
        // Invalid data changes nothing, not even the active state.
        if (!heroData.IsValid()) return;
        gameObject.SetActive(true);
        var maxLevel = heroData.Level == heroData.MaxLevel;
        var text = "";
        // At max level the dot row stays empty.
        if (!maxLevel)
            for (var i = 0; i < heroData.TokensPerLevel; i++)
                text += i < heroData.Tokens ? "." : new ColoredText(".", Color.black);

        tokensText.text = text;
        var level = heroData.Level;
        if (level < 1 || rankImages.Length == 0) return;
        // Level 1 uses the first sprite and higher levels past the array reuse the last, e.g.
        // level 5 with three sprites picks index 2.
        rankImage.sprite = rankImages[Mathf.Min(level - 1, rankImages.Length - 1)];
    }

    public void ShutDown()
    {
        gameObject.SetActive(false);
    }
}
