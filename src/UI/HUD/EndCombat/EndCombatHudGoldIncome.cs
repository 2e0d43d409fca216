/*
 * One gold reward row on the end-of-combat screen. It shows a source text, the gain as " +N" in
 * the "gold" key colour, the new total, and an optional icon swap.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EndCombatHudGoldIncome : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI goldTextSource;
    [SerializeField]
    TextMeshProUGUI goldTextIncome;
    [SerializeField]
    TextMeshProUGUI goldTextTotal;
    [SerializeField]
    Image goldImage;

    public void SetSource(string _source)
    {
        goldTextSource.text = _source;
    }

    public void SetGold(int _gold)
    {
        goldTextIncome.text = "<color=" + ColorManager.Instance.GetKeyHex("gold") + ">" + " +" + _gold + "</color>";
    }

    public void SetGoldTotal(int _gold)
    {
        goldTextTotal.text = _gold.ToString();
    }

    public void SwapGoldSprite(Sprite _targetImage)
    {
        // A null sprite keeps the current gold icon.
        if (_targetImage)
        {
            goldImage.sprite = _targetImage;
        }
    }
}
