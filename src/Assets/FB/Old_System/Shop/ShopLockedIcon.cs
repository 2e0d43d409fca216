/*
 * Shows a lock image while the shop is locked, following ShopData's OnLockChange event and, when a
 * cell is linked, the cell's change event. IgnoreFlag, set by SetSold and cleared by SetUp, keeps
 * lock events from showing the image. The started flag stops OnEnable from subscribing before
 * Start, since Start subscribes itself and OnEnable runs before it on first enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopLockedIcon : MonoBehaviour
{
    [SerializeField] private ShopBaseCell cell;

    [SerializeField] private Image lockImage;

    public bool IgnoreFlag;

    private bool started;

    private void Start()
    {
        started = true;
        lockImage.enabled = !IgnoreFlag && ShopData.Instance.ShopSave && ShopData.Instance.Locked;

        ShopData.Instance.OnLockChange += LockUpdate;

        if (!cell) return;

        // With a cell, this replaces the first value using Locked alone.
        lockImage.enabled = ShopData.Instance.Locked;
        cell.OnCellChanged += CellUpdate;
    }

    private void OnEnable()
    {
        if (!started) return;

        ShopData.Instance.OnLockChange += LockUpdate;

        if (!cell) return;
        cell.OnCellChanged += CellUpdate;
    }

    private void OnDisable()
    {
        ShopData.Instance.OnLockChange -= LockUpdate;

        if (!cell) return;
        cell.OnCellChanged -= CellUpdate;
    }

    private void LockUpdate(bool value)
    {
        if (IgnoreFlag) return;

        lockImage.enabled = value;
    }

    private void CellUpdate(ShopBaseCell changedCell)
    {
        // An empty cell never shows the lock, whatever the shop state.
        if (cell.ShopData == null)
        {
            lockImage.enabled = false;
            return;
        }

        lockImage.enabled = ShopData.Instance.Locked;
    }

    public void SetUp()
    {
        IgnoreFlag = false;
    }

    public void SetSold()
    {
        lockImage.enabled = false;
        IgnoreFlag = true;
    }
}
