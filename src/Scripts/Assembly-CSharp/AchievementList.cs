/*
 * Builds a scrollable list of achievement cells from the achievement manager's data and wires
 * explicit controller navigation between the cells and a continue button. UpdateList destroys the
 * old cells, spawns one cell per data entry and then calls SetupOrder, which sorts the cells by
 * completion and tag and restacks them in the hierarchy. UpdateTitle shows a completed-over-total
 * count. Start and OnEnable both point the canvas at the main camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchievementList : MonoBehaviour
{
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    private Button continueButton;
    [SerializeField]
    private GameObject achievementCell;
    [SerializeField]
    private Canvas canvas;
    [SerializeField]
    private TMP_Text title;

    /// <summary>
    /// Cells spawned by the last UpdateList call, kept so the next call can destroy them before
    /// rebuilding.
    /// </summary>
    private List<AchievementCell> achievements = new List<AchievementCell>();

    public void Start()
    {
        canvas.worldCamera = Camera.main;
        UpdateList();
    }

    /// <summary>
    /// Runs on each activation, so the title count refreshes whenever the panel reopens. The cells
    /// themselves are rebuilt only in Start or when UpdateList is called from outside.
    /// </summary>
    public void OnEnable()
    {
        UpdateTitle();
        canvas.worldCamera = Camera.main;
    }

    public void UpdateList()
    {
        UpdateTitle();
        // Old cells are destroyed and the list cleared first, so repeated calls don't duplicate
        // entries.
        foreach (var achievement in achievements)
        {
            Destroy(achievement.gameObject);
        }
        achievements.Clear();

        foreach (var data in AchievementManager.Instance.AchievementsDataList)
        {
            // Parenting to this transform makes the cells siblings, which SetupOrder then
            // reorders.
            var listObject   = Instantiate(achievementCell, transform.position, Quaternion.identity, transform);
            var achievement  = listObject.GetComponent<AchievementCell>();
            achievement.SetUp(data);
            achievements.Add(achievement);
        }

        SetupOrder();
    }

    public void SetupOrder()
    {
        // Ascending boolean keys put false before true. Completed cells come first, and within
        // each group cells without a tag precede those with it, with each later tag breaking
        // remaining ties. OrderBy is stable, so full ties keep data-list order. For example, an
        // uncompleted cell tagged "maw" sorts after an uncompleted cell with none of these tags.
        var list = achievements.OrderBy((_achiev) => !_achiev.data.Completed)
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("start"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("upgrade"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("elite"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("combat"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("tutorial"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("challenge"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("level"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("lore"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("equip"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("captainlore1"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("captainlore2"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("shop"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("boss1"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("boss2"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("boss3"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("boss4"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("boss5"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("synergy"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("hero"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("thebard"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("pickpocket"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("ipdrasil"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("wagon"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("parade"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("robbery"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("sculpturefestival"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("fishingepisode"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("ropebridge"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("riskescort"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("cursedportal"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("academy"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("pet"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("king"))
            .ThenBy((_achiev) => _achiev.data.Tags.Contains("maw"))
            .ToList();

        // With no cells, no navigation is set, and continueButton keeps whatever navigation it
        // already had.
        if (list.IsEmpty())
            return;

        // list[0] ends up at the bottom of the sibling order, because the loop moves every later
        // cell above it.
        var first = list[0].GetComponent<Selectable>();
        first.navigation = new Navigation()
        {
            selectOnDown = continueButton,
            selectOnRight = continueButton,
            mode = Navigation.Mode.Explicit
        };

        // With a single cell, first and last are the same object, so this assignment replaces the
        // one above and leaves that cell with no selectOnDown.
        var last = list[list.Count -1].GetComponent<Selectable>();
        last.navigation = new Navigation()
        {
            selectOnUp = continueButton,
            selectOnRight = continueButton,
            mode = Navigation.Mode.Explicit
        };

        Selectable previous = null;
        foreach(var achiev in list)
        {
            var cell = (Component) achiev;
            // Moving each cell to first sibling in sorted order reverses it: for sorted A, B, C
            // the sibling order ends as C, B, A.
            cell.gameObject.transform.SetAsFirstSibling();
            cell.GetComponent<ScrollButtonSelector>().ScrollRect = scrollRect;
            var current = cell.GetComponent<Selectable>();
            // Each cell links down to the cell handled just before it, which sits below it, and
            // that cell links back up to it. Navigation is a struct, so it is read, edited and
            // then written back.
            if(previous != null)
            {
                var currentNav = current.navigation;
                currentNav.selectOnDown  = previous;
                currentNav.selectOnRight = continueButton;
                // Left jumps to last, the topmost cell.
                currentNav.selectOnLeft  = last;
                current.navigation = currentNav;

                var previousNav = previous.navigation;
                previousNav.selectOnUp = current;
                previous.navigation = previousNav;
            }
            previous = current;
        }

        // The continue button closes the loop: up goes to the top cell and down goes to the bottom
        // cell.
        continueButton.navigation = new Navigation()
        {
            selectOnUp = last,
            selectOnDown = first,
            mode = Navigation.Mode.Explicit
        };
    }

    public void UpdateTitle()
    {
        // With 3 of 40 completed, this shows the translated "Challenges" text followed by "
        // [3/40]".
        title.text = LeanLocalization.GetTranslationText("Challenges") + " [" + AchievementManager.Instance.CompletedAchievements.ToString() + "/" + AchievementManager.Instance.AchievementsDataList.Count.ToString() + "]";
    }
}
