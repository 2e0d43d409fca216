/*
 * Fills one achievement row in the UI from an AchievementDatas record. A visible or completed
 * achievement gets a localized title and description, its icon, a completion crown and a colored
 * progress count, while a hidden incomplete one shows placeholders. For one specific achievement
 * id, the description also lists still-missing entries, found by removing the player's recorded
 * progress codes from four fixed groups. The last record passed to SetUp is kept in data so
 * OnEnable can rebuild the row.
 */
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchievementCell : MonoBehaviour
{
    [SerializeField]
    private Image icon;

    [SerializeField]
    private TMP_Text achievementName;

    [SerializeField]
    private TMP_Text achievementDescription;

    [SerializeField]
    private TMP_Text progress;

    [SerializeField]
    private Image complete;

    [SerializeField]
    private Image background;

    [SerializeField]
    private Sprite crown;

    [SerializeField]
    private Sprite onCompleteBackground;

    [SerializeField]
    private Sprite hiddenSprite;

    public AchievementDatas data;

    private Color colorProgress = Color.white;

    public void OnEnable()
    {
        AutoSetup();
    }

    public void SetUp(AchievementDatas _ach)
    {
        // Hidden achievements show their details only once completed, and non-hidden ones always
        // show them.
        if (!_ach.IsHidden || _ach.Completed)
        {
            // The localization id is Name without its last character, so a Name of "abc1" looks up
            // "achTitle_abc"; Name must be non-empty or Substring throws.
            string id = _ach.Name.Substring(0, _ach.Name.Length - 1);
            SetName(LeanLocalization.GetTranslationText("achTitle_" + id, "", null, true));
            SetIcon(_ach.Sprite);
            SetComplete(_ach.Completed);
            string desc = LeanLocalization.GetTranslationText("achDesc_" + id, "", null, true);
            if (_ach.Id == "achievement_084")
            {
                desc += this.ContructKaijuString();
            }
            // Unless the reward is hidden, the unlock text is appended in gold.
            if (!_ach.RewardHidden)
            {
                desc = desc + " <color=" + ColorManager.Instance.GetKeyHex("gold") + ">" + LeanLocalization.GetTranslationText("achUnlock_" + id, "", null, true) + "</color>";
            }
            SetDescription(ColorManager.Instance.ReplaceColorTags(desc));
            // SetComplete runs before this, so a completed achievement's count is built with the
            // green color.
            SetProgress((string)new ColoredText(_ach.Progress.ToString() + "/" + _ach.ProgressTotal, this.colorProgress));
        }
        else
        {
            this.SetName("???");
            this.SetIcon(this.hiddenSprite);
            this.SetComplete(false);
            this.SetDescription("???");
            this.SetProgress("");
        }
        this.data = _ach;
    }

    /// <summary>
    /// Builds " - &lt;missing label&gt;:" followed by each group that still has codes not found in
    /// the manager's progress, and returns an empty string when there is no manager or nothing is
    /// missing.
    /// </summary>
    private string ContructKaijuString()
    {
        if (!AchievementManager.Instance)
        {
            return "";
        }

        // Element 0 of each group is its localization key, and the rest are two-character codes
        // that are removed below as they are found in progress.
        var basic = new JArray("biomancerAchievBasic", "01", "02", "03", "04", "05");
        var poison = new JArray("biomancerAchievPoison", "11", "12", "13", "14", "15");
        var broodmother = new JArray("biomancerAchievBroodmother", "21", "22", "23", "24", "25");
        var devourer = new JArray("biomancerAchievDevourer", "31", "32", "33", "34", "35");
        string result = " - ";
        result += LeanLocalization.GetTranslationText("biomancerAchievMissing", "", null, true);
        result += ":";
        bool all = true;
        using (var enumerator = AchievementManager.Instance.GetKaijuProgress().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var value = enumerator.Current;
                // Per progress value, only the first matching code in each group is removed.
                basic.FirstOrDefault(x => x.Value<string>() == value.Value<string>())?.Remove();
                poison.FirstOrDefault(x => x.Value<string>() == value.Value<string>())?.Remove();
                broodmother.FirstOrDefault(x => x.Value<string>() == value.Value<string>())?.Remove();
                devourer.FirstOrDefault(x => x.Value<string>() == value.Value<string>())?.Remove();
            }
        }
        var list = new List<JArray>
        {
            basic,
            poison,
            broodmother,
            devourer
        };
        for (int i = 0; i < list.Count; i++)
        {
            // A count of 2 or more means at least one code besides the key remains.
            if (list[i].Count >= 2)
            {
                all = false;
                result = result + " <color=" + ColorManager.Instance.GetKeyHex("gold") + ">";
                result += LeanLocalization.GetTranslationText((string)list[i][0], "", null, true);
                result += "(</color>";
                for (int j = 1; j < list[i].Count; j++)
                {
                    if (j > 1)
                    {
                        result += ",";
                    }
                    string massagedTitle = (string)list[i][j];
                    // Each remaining code shows as "Z" plus its second character, so a basic group
                    // left with "03" and "05" renders as "(Z3,Z5)" after its gold title.
                    result = result + "Z" + massagedTitle[1].ToString();
                }
                result = result + "<color=" + ColorManager.Instance.GetKeyHex("gold") + ">)</color>";
            }
        }
        if (all)
        {
            return "";
        }
        return result;
    }

    public void AutoSetup()
    {
        // Unity's object test skips the rebuild when no record is assigned or it has been
        // destroyed.
        if (this.data)
        {
            this.SetUp(this.data);
        }
    }

    public void SetIcon(Sprite _new)
    {
        this.icon.sprite = _new;
    }

    public void SetName(string _name)
    {
        this.achievementName.text = _name;
    }

    public void SetDescription(string _description)
    {
        this.achievementDescription.text = _description;
    }

    public void SetProgress(string _progress)
    {
        this.progress.text = _progress;
    }

    public void SetComplete(bool _value)
    {
        if (_value)
        {
            this.complete.enabled = true;
            this.complete.sprite = this.crown;
            // SetUp reads colorProgress when it formats the progress count.
            this.colorProgress = Color.green;
            this.background.sprite = this.onCompleteBackground;
            return;
        }
        this.complete.enabled = false;
    }
}
