/*
 * Holds the cells of one tooltip column and shows the cells marked OnlyVisibleWithShift only while
 * Shift is held or advanced tooltips are on; the shiftActive flag keeps Update from switching them
 * again every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class TooltipColumnController : MonoBehaviour
{
    [SerializeField] public List<TooltipCell> Cells = new List<TooltipCell>();
    bool shiftActive = false;

    public void AddCell(TooltipCell _cell)
    {
        Cells.Add(_cell);
        // A new cell takes the current shiftActive state at once, so a shift-only cell added while
        // Shift is held appears immediately.
        UpdateCellsState();
    }

    private void UpdateCellsState()
    {
        foreach (var cell in Cells)
        {
            if (cell.Preset.OnlyVisibleWithShift)
            {
                cell.gameObject.SetActive(shiftActive);
            }
            else
            {
                cell.gameObject.SetActive(true);
            }
        }
    }

    void Update()
    {
        if (InputManager.PlayerControls.ShopActions.Shift.IsPressed() || TooltipManager.Instance.showAdvancedTooltips)
        {
            if (shiftActive == false)
            {
                shiftActive = true;
                foreach (var cell in Cells)
                {
                    if (cell.Preset.OnlyVisibleWithShift)
                    {
                        cell.gameObject.SetActive(true);
                    }
                }
            }

        }
        // Hiding happens only on the frame Shift is released, and is skipped while advanced
        // tooltips stay on.
        if (InputManager.PlayerControls.ShopActions.Shift.WasReleasedThisFrame() && shiftActive)
        {
            if(!TooltipManager.Instance.showAdvancedTooltips)
            {
                shiftActive = false;
                foreach (var cell in Cells)
                {
                    if (cell.Preset.OnlyVisibleWithShift)
                    {
                        cell.gameObject.SetActive(false);
                    }
                }
            }

        }
    }
}
