/*
 * Spawns controller cursors from a prefab under a requesting object, moves each under the
 * outermost Canvas among its ancestors, and keeps them in a static list so they can be destroyed
 * one at a time or all at once. Awake stores the scene instance whose prefab reference the static
 * methods use, so RequestCursor needs that Awake to have run first. While the mouse is active no
 * cursor is made and callers get null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerCursorSelector : MonoBehaviour
{
    [SerializeField] CursorController pointerRef;

    private static List<CursorController> cursors = new List<CursorController>();
    static ControllerCursorSelector Instance;
    private void Awake()
    {
        Instance = this;
    }

    public static CursorController RequestCursor(GameObject requesterGameobject)
    {
        return RequestCursor(requesterGameobject, Vector3.zero);
    }

    public static CursorController RequestCursor(GameObject requesterGameobject, Vector3 offset)
    {
        if (InputManager.IsMouseActive) return null;
        //create the cursor instance
        CursorController cursor = Instantiate(Instance.pointerRef, requesterGameobject.transform.position + offset, Quaternion.identity, requesterGameobject.transform);
        // Instantiating under the requester puts the cursor at its position plus offset; SetParent
        // keeps that world position while moving the cursor under the root canvas.
        cursor.transform.SetParent(GetCanvasRoot(cursor.transform) ?? cursor.transform);
        // As the last sibling it draws over the canvas's other children.
        cursor.transform.SetAsLastSibling();
        // Reparenting with the world position kept changes localScale, so it is forced back to
        // one.
        cursor.transform.localScale = Vector3.one;
        cursor.gameObject.SetActive(true);
        //register the cursor to manage from here if needed
        cursors.Add(cursor);
        return cursor;
    }

    /// <summary>
    /// Walks up the parents and remembers the highest one with a Canvas; for cursor, Panel(Canvas),
    /// Root(Canvas) it returns Root, and with no Canvas it returns currentCanvas, null by default.
    /// </summary>
    static Transform GetCanvasRoot(Transform transformRef, Transform currentCanvas = null)
    {
        if (transformRef.parent == null) return currentCanvas;
        if (transformRef.parent.TryGetComponent(out Canvas component))
        {
            return GetCanvasRoot(transformRef.parent, transformRef.parent);
        }
        else return GetCanvasRoot(transformRef.parent, currentCanvas);
    }

    public static void DismissCursor(CursorController oldCursor)
    {
        if (!oldCursor) return;
        cursors.Remove(oldCursor);
        Destroy(oldCursor.gameObject);
    }

    public static void DismissAll()
    {
        foreach (var item in cursors)
        {
            // Cursors already destroyed elsewhere test false and are skipped; the list is cleared
            // afterwards either way.
            if (!item) continue;
            Destroy(item.gameObject);
        }
        cursors.Clear();
    }
}
