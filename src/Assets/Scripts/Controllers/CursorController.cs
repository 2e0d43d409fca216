/*
 * Builds the option list shown beside a controller cursor: one entry per sprite and localization
 * key, cloned from a template under a container, after which the container is shifted so the last
 * entry stays on screen. Awake records the container's start position, and Reset restores it and
 * destroys the old entries, so each SetUp starts from the same place. CurrentOptions keeps the
 * list last passed in, which other states read so they can restore it later.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CursorController : MonoBehaviour
{
    [SerializeField] GameObject optionEntryRef;
    [SerializeField] Transform optionEntryParent;
    /// <summary>
    /// Holds the caller's list by reference, not a copy.
    /// </summary>
    public List<(Sprite sprite, string text)> CurrentOptions = new();
    Vector3 originalParentPos;
    private void Awake()
    {
        originalParentPos = optionEntryParent.transform.position;
    }

    /// <summary>
    /// With an empty list the old entries are cleared and the method returns before any
    /// repositioning.
    /// </summary>
    public void SetUp(List<(Sprite, string)> options)
    {
        CurrentOptions = options;
        Reset();
        Vector3 farthestPoint = new Vector3();
        GameObject entryObject = null;
        foreach (var item in options)
        {
            Sprite sprite = item.Item1;
            string text = item.Item2;
            entryObject = Instantiate(optionEntryRef, optionEntryParent);
            entryObject.GetComponentInChildren<Image>().sprite = sprite;
            entryObject.GetComponentInChildren<TMP_Text>().text = Lean.Localization.LeanLocalization.GetTranslationText(text, "", text, true);
            entryObject.SetActive(true);
            UpdatePoint(ref farthestPoint, entryObject.transform as RectTransform);
        }
        if (entryObject == null) return;
        // Only the last entry is checked, in viewport space where 0 to 1 is on screen on both
        // axes.
        Vector3 viewport = Camera.main.WorldToViewportPoint(entryObject.transform.position);
        //check y down first, as the menu is likely on the right anyway
        if (viewport.y <= 0)
        {
            Vector3[] worldCorners = new Vector3[4];
            (entryObject.transform as RectTransform).GetWorldCorners(worldCorners);
            // World point on the bottom edge of the screen at near-clip depth.
            Vector3 toVP = Camera.main.ViewportToWorldPoint(new Vector3(1, 0f, Camera.main.nearClipPlane));
            // Negative when the entry's bottom-left corner is below the screen edge, so
            // subtracting it raises the container; corner y -2 against edge y -1.5 gives -0.5, and
            // the container moves up 0.5.
            float height = worldCorners[0].y - toVP.y;//0 represents the bottom left
            Vector3 offsetPos = optionEntryParent.transform.position;
            offsetPos.y -= height;
            optionEntryParent.transform.position = offsetPos;
        }

        if (viewport.x >= 1)
        {
            Vector3 vector = Camera.main.WorldToViewportPoint(optionEntryParent.transform.position);
            // A viewport x of 1.2 means 0.2 past the right edge, so the container's viewport x
            // drops by 0.2; z from WorldToViewportPoint keeps the depth when converting back.
            vector.x -= viewport.x - 1;
            optionEntryParent.transform.position = Camera.main.ViewportToWorldPoint(vector);
        }
    }

    public void Reset()
    {
        // Restoring first keeps shifts from earlier SetUp calls from adding up.
        optionEntryParent.transform.position = originalParentPos;
        foreach (Transform item in optionEntryParent)
        {
            // Destroy takes effect at the end of the frame, not immediately.
            Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// Corner 3 from GetWorldCorners is bottom-right; keeps the largest x and smallest y seen.
    /// </summary>
    void UpdatePoint(ref Vector3 farthestPoint, RectTransform rectTransform)
    {
        Vector3[] localCorners = new Vector3[4];
        (rectTransform).GetWorldCorners(localCorners);
        if (farthestPoint.x < localCorners[3].x)
        {
            farthestPoint.x = localCorners[3].x;
        }
        if (farthestPoint.y > localCorners[3].y)
        {
            farthestPoint.y = localCorners[3].y;
        }
    }
}
