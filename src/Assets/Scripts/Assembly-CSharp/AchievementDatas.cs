/*
 * Holds one achievement's definition and progress. LoadData parses key:value lines from a text
 * asset, then takes saved progress from AchievementManager. Progress changes go through
 * UpdateProgress, which treats the first time Progress reaches ProgressTotal as completion and
 * unlocks the linked item. Outside loading, it also saves, reports to the manager, shows a
 * notification and saves everything, while during loading nothing is saved or announced.
 */
using System;
using UnityEngine;

public class AchievementDatas : MonoBehaviour
{
    public TextAsset Data;

    public string Id;

    public int index;

    public string Name;

    public bool IsHidden;

    public bool RewardHidden;

    public Sprite Sprite;

    public string Description = "";

    public string UnlocksText = "";

    public int Progress;

    public int ProgressTotal = 1;

    public bool Completed;

    public string[] Tags;

    public string ItemUnlocked = "-1";

    public void LoadData()
    {
        // Every line is tested against every key, so a later line with the same key overwrites an
        // earlier one; backslash-n sequences in values become line breaks.
        string[] array = this.Data.text.Split('\n', StringSplitOptions.None);
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].StartsWith("name:"))
            {
                Name = GetOtherPartOfCommand(array[i], "name:", "...").Replace("\\n", "\n");
            }
            if (array[i].StartsWith("isHidden:true"))
            {
                this.IsHidden = true;
            }
            if (array[i].StartsWith("rewardHidden:true"))
            {
                this.RewardHidden = true;
            }
            if (array[i].StartsWith("description:"))
            {
                this.Description = ColorManager.Instance.ReplaceColorTags(GetOtherPartOfCommand(array[i], "description:", "...").Replace("\\n", "\n"));
            }
            if (array[i].StartsWith("unlocksText:"))
            {
                this.UnlocksText = GetOtherPartOfCommand(array[i], "unlocksText:", "...").Replace("\\n", "\n");
            }
            if (array[i].StartsWith("progressTotal:"))
            {
                // int.Parse throws if the value is not an integer.
                this.ProgressTotal = int.Parse(GetOtherPartOfCommand(array[i], "progressTotal:", "...").Replace("\\n", "\n"));
            }
            if (array[i].StartsWith("tags:"))
            {
                this.Tags = this.GetOtherPartOfCommand(array[i], "tags:", "...").Split(",", StringSplitOptions.None);
            }
            if (array[i].StartsWith("itemUnlocked:"))
            {
                this.ItemUnlocked = GetOtherPartOfCommand(array[i], "itemUnlocked:", "...").Replace("\\n", "\n");
            }
        }
        // Saved progress is applied with isLoading true, so an already-earned achievement is
        // marked completed and its item unlocked without a new save or notification.
        this.Progress = AchievementManager.Instance.LoadAchievementProgress(this);
        this.UpdateProgress(true);
    }

    public string GetOtherPartOfCommand(string _line, string _command, string _default)
    {
        if (_line.StartsWith(_command))
        {
            // Returns the text after the prefix, so "tags:a,b" with "tags:" gives "a,b"; the
            // default is returned only when the prefix does not match.
            return _line.Substring(_command.Length, _line.Length - _command.Length);
        }
        return _default;
    }

    public void AddProgress(int _amount)
    {
        this.Progress += _amount;
        this.UpdateProgress(false);
    }

    /// <summary>
    /// Only raises progress; an equal or smaller amount changes and saves nothing.
    /// </summary>
    public void ReplaceProgressIfBigger(int _amount)
    {
        if (_amount > this.Progress)
        {
            this.Progress = _amount;
            this.UpdateProgress(false);
        }
    }

    public void SetCompleted()
    {
        this.Progress = this.ProgressTotal;
        AchievementManager.Instance.SaveSpecificProgress(this);
        // Passing true means completion here unlocks the item but sends no notification or
        // completion report.
        this.UpdateProgress(true);
    }

    public void Reset()
    {
        this.Progress = 0;
        this.Completed = false;
        this.UpdateProgress(true);
    }

    public void UpdateProgress(bool isLoading = false)
    {
        // For example, Progress 2 of 3 plus AddProgress(1) gives 3 >= 3, so this branch runs once;
        // afterwards Completed sends later updates to the progress branch below.
        if (this.Progress >= this.ProgressTotal && !this.Completed)
        {
            this.Completed = true;
            // The default "-1" is not empty, so UnlockItem is called with it unless the asset sets
            // another value.
            if (ItemUnlocked != "")
            {
                ItemManager.Instance?.UnlockItem(ItemUnlocked);
            }
            if (isLoading)
            {
                return;
            }
            AchievementManager.Instance.SaveSpecificProgress(this);
            AchievementManager.Instance.SendCompletationToSteam(this.index);
            AchievementManager.Instance.CreateNotification(this);
            WickedSaveManager.Instance.SaveAll();
            return;
        }
        if (!isLoading)
        {
            AchievementManager.Instance.SaveSpecificProgress(this);
            AchievementManager.Instance.SendToSteam(this.index, Progress);
        }
    }

    public void TriggerCompletation()
    {
        AchievementManager.Instance.CreateNotification(this);
        WickedSaveManager.Instance.SaveAll();
    }
}
