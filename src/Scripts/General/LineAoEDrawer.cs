/*
 * Draws a rectangular area marker from this object toward a point by positioning, rotating and
 * stretching one instantiated child. The child is created on first use and reused until Clear
 * detaches it to fade out or Abort destroys it, after which the next draw creates a new one.
 */
using UnityEngine;

public class LineAoEDrawer : EffectBase
{
    [SerializeField] private bool fixedLength;
    [SerializeField] private float maxLength = -1;
    [SerializeField] private float width = 1;
    [SerializeField] private GameObject areaObjectPrefab;
    private GameObject areaObjectRef;

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;
        DrawArea(target.transform.position);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {

    }

    /// <summary>
    /// Example: from (0,0) toward (6,8) with maxLength 5, the distance 10 is clamped to 5, the
    /// center goes to (1.5,2) at the ray's midpoint, and the angle is about 53 degrees. With
    /// fixedLength set, the length is always maxLength whatever the target.
    /// </summary>
    public void DrawArea(Vector2 target)
    {
        var pos = (Vector2)transform.position;
        Vector2 dir = target - pos;

        var ray = new Ray(pos, dir);

        float distance;
        if (fixedLength)
        {
            distance = maxLength;
        }
        else
        {
            distance = Vector2.Distance(pos, target);
            if (maxLength > 0)
            {

                distance = Mathf.Min(maxLength, distance);
            }
        }

        var calculatedPoint = ray.GetPoint(distance / 2);
        if (!areaObjectRef)
        {
            areaObjectRef = Instantiate(areaObjectPrefab, calculatedPoint, Quaternion.identity, transform);
        }

        var t = areaObjectRef.transform;

        t.position = calculatedPoint;

        float ang = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        t.eulerAngles = new Vector3(0, 0, ang);
        t.gameObject.SetActive(true);

        // Dividing by the root's scale keeps the drawn length and width in world units.
        var s = t.root.localScale;
        t.localScale = new Vector2(distance / s.x, width / s.y);
    }

    public GameObject GetAreaObject()
    {
        return areaObjectRef;
    }

    public void Clear()
    {
        if (!areaObjectRef) return;

        areaObjectRef.GetComponent<FadeAndDieImage>()?.Activate();
        areaObjectRef.transform.SetParent(null);
        areaObjectRef = null;
    }

    public void Abort()
    {
        if (!areaObjectRef) return;

        Destroy(areaObjectRef.gameObject);
        areaObjectRef = null;
    }
}
