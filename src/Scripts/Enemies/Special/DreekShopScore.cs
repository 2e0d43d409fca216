/*
 * Fills the shop's score panel for the Dreek zone and removes the panel in any other zone. Start
 * reads DreekProgressController for the score text, the deity icons, and the highlights for this
 * round's and last round's winners. It then shows speech balloons for the rounds left before the
 * minimum is reached and for the last result. Winner codes are 1 for red, 2 for blue, and anything
 * else for none. BuffDefineAs lets outside code mark a tier's winner later.
 */
using Lean.Localization;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class DreekShopScore : MonoBehaviour
{
    [SerializeField] private TMP_Text text;
    [SerializeField] private Sprite activeSlotArt, inactiveSlotArt;
    [SerializeField] private Color activeSlotColor, inactiveSlotColor;
    [SerializeField] List<Image> redGodSlots, redGodIcons, blueGodSlots, blueGodIcons;
    [SerializeField] private DreekScoreSpeechBalloon redBallon, blueBallon;

    private void Awake()
    {
        // The panel only belongs to the Dreek zone; elsewhere it destroys itself before Start sets
        // anything up.
        if (MapGlobalInfo.zone != ZoneId.Dreek)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        // SetUp must run before any score, bless data or result is read below.
        DreekProgressController.SetUp();
        UpdateScore();
        var godsDatas = DreekProgressController.GetDreekBlessDatas();
        (int winnerThisRound, int winnerLastRound) = DreekProgressController.ScoreResult;
        UpdateIcons(godsDatas);

        if (DreekProgressController.IsOverMinimum)
        {
            UpdateHighlights(winnerThisRound, winnerLastRound);
        }
        else
        {
            redGodSlots[0].color = inactiveSlotColor;
            blueGodSlots[0].color = inactiveSlotColor;
            redGodIcons[0].color = inactiveSlotColor;
            blueGodIcons[0].color = inactiveSlotColor;

            // Before the minimum, the current leader is derived from the score gap: red 3 and blue
            // 1 gives 2, which maps to 1 (red); a tie maps to -1; a negative gap maps to 2 (blue).
            // Passing -1 as the previous winner skips the previous-round row.
            var score = DreekProgressController.RedScore - DreekProgressController.BlueScore;
            score = score == 0 ? -1 : score > 0 ? 1 : 2;
            UpdateHighlights(score, -1);

            var roundsLeft = DreekProgressController.RoundsToMin;

            string finalText = "";
            if (roundsLeft == 1) finalText = $"{LeanLocalization.GetTranslationText("DreekScoreBalloonRoundsSinglePre")} {roundsLeft} {LeanLocalization.GetTranslationText("DreekScoreBalloonRoundsSinglePost")}";
            else finalText = $"{LeanLocalization.GetTranslationText("DreekScoreBalloonRoundsPre")} {roundsLeft} {LeanLocalization.GetTranslationText("DreekScoreBalloonRoundsPost")}";

            var balloons = new List<DreekScoreSpeechBalloon>();
            balloons.Add(redBallon);
            balloons.Add(blueBallon);
            // Only one balloon, picked at random, announces the rounds left.
            balloons.Random().SetUp(finalText);
        }

        switch (DreekProgressController.LastWin)
        {
            case 0:// Draw
                if (Random.value > 0.5f) redBallon.SetUp(LeanLocalization.GetTranslationText("DreekScoreBalloonDrawRed"));
                else blueBallon.SetUp(LeanLocalization.GetTranslationText("DreekScoreBalloonDrawBlue"));
                break;
            case 1:// Red
                redBallon.SetUp(LeanLocalization.GetTranslationText("DreekScoreBalloonWinRed"));
                break;
            case 2:// Blue
                blueBallon.SetUp(LeanLocalization.GetTranslationText("DreekScoreBalloonWinBlue"));
                break;
        }

        // Resetting to -1 matches no case above, so the result balloon is shown only once per
        // result.
        DreekProgressController.LastWin = -1;
    }

    /// <summary>
    /// Row 0 is the current round and row 1 the previous one. Any currentWinner other than 1 or 2
    /// dims both row 0 slots, and a previousWinner of -1 leaves row 1 untouched.
    /// </summary>
    private void UpdateHighlights(int currentWinner, int previousWinner)
    {
        if (currentWinner == 1)
        {
            redGodSlots[0].sprite = activeSlotArt;
            redGodSlots[0].GetComponent<DreekBlessTooltip>().IsBless = true;
        }
        else if (currentWinner == 2)
        {
            blueGodSlots[0].sprite = activeSlotArt;
            blueGodSlots[0].GetComponent<DreekBlessTooltip>().IsBless = true;
        }
        else
        {
            redGodSlots[0].color = inactiveSlotColor;
            blueGodSlots[0].color = inactiveSlotColor;
            redGodIcons[0].color = inactiveSlotColor;
            blueGodIcons[0].color = inactiveSlotColor;
        }

        if (previousWinner == -1) return;

        redGodSlots[1].gameObject.SetActive(true);
        blueGodSlots[1].gameObject.SetActive(true);

        if (previousWinner == 1)
        {
            redGodSlots[1].sprite = activeSlotArt;
            redGodSlots[1].GetComponent<DreekBlessTooltip>().IsBless = true;
        }
        else if (previousWinner == 2)
        {
            blueGodSlots[1].sprite = activeSlotArt;
            blueGodSlots[1].GetComponent<DreekBlessTooltip>().IsBless = true;
        }
    }

    private void UpdateScore()
    {
        // Example: red 3 and blue 2 shows "3x2".
        text.text = DreekProgressController.RedScore.ToString() + 'x' + DreekProgressController.BlueScore.ToString();
    }

    /// <summary>
    /// Expects at least four entries: indices 0 and 1 are red's tiers 0 and 1, and indices 2 and 3
    /// are blue's. A missing tier-1 entry hides that side's tier-1 element.
    /// </summary>
    private void UpdateIcons(List<DreekBlessData> datas)
    {
        if (datas[0])
        {
            redGodIcons[0].sprite = datas[0].Icon;
            redGodSlots[0].GetComponent<DreekBlessTooltip>().TextKey = datas[0].TooltipKey;
        }
        if (datas[1])
        {
            redGodIcons[1].sprite = datas[1].Icon;
            redGodSlots[1].GetComponent<DreekBlessTooltip>().TextKey = datas[1].TooltipKey;
        }
        else
        {
            redGodIcons[1].gameObject.SetActive(false);
        }

        if (datas[2])
        {
            blueGodIcons[0].sprite = datas[2].Icon;
            blueGodSlots[0].GetComponent<DreekBlessTooltip>().TextKey = datas[2].TooltipKey;
        }
        if (datas[3])
        {
            blueGodIcons[1].sprite = datas[3].Icon;
            blueGodSlots[1].GetComponent<DreekBlessTooltip>().TextKey = datas[3].TooltipKey;
        }
        else
        {
            blueGodSlots[1].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// _round indexes the slot lists directly, so it must be a valid tier index. The winner's slot
    /// and icon get the active art and color, and the loser's get the inactive ones.
    /// </summary>
    public void BuffDefineAs(bool _redWon, int _round)
    {
        ShowBuffTier(_round);

        if (_redWon)
        {
            redGodSlots[_round].sprite = activeSlotArt;
            blueGodSlots[_round].sprite = inactiveSlotArt;

            redGodSlots[_round].color = activeSlotColor;
            blueGodSlots[_round].color = inactiveSlotColor;

            redGodIcons[_round].color = activeSlotColor;
            blueGodIcons[_round].color = inactiveSlotColor;
        }
        else
        {
            redGodSlots[_round].sprite = inactiveSlotArt;
            blueGodSlots[_round].sprite = activeSlotArt;

            redGodSlots[_round].color = inactiveSlotColor;
            blueGodSlots[_round].color = activeSlotColor;

            redGodIcons[_round].color = inactiveSlotColor;
            blueGodIcons[_round].color = activeSlotColor;
        }
    }

    /// <summary>
    /// Disables only the Image components, not their GameObjects; ShowBuffTier re-enables a single
    /// tier.
    /// </summary>
    private void HideBuffs()
    {
        foreach (var _icon in redGodSlots)
        {
            _icon.enabled = false;
        }
        foreach (var _icon in blueGodSlots)
        {
            _icon.enabled = false;
        }
    }

    private void ShowBuffTier(int _tier)
    {
        redGodSlots[_tier].enabled = true;
        blueGodSlots[_tier].enabled = true;
    }
}
