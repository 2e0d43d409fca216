/*
 * Shows the hit count of an XHitsDoStuffEffect as a counter buff on the entity. The buff is
 * created in Start and updated whenever the effect reports its count. It switches to a ready icon
 * on the hit before the trigger.
 */
using UnityEngine;

public class XHitsCounterPluggin : MonoBehaviour
{
    [SerializeField]
    private BuffId buffId = BuffId.HeroSpecific1;
    [SerializeField]
    private string buffIdNew = "";
    [SerializeField]
    private XHitsDoStuffEffect xHitsDoStuff;
    [SerializeField]
    private Sprite buffCountIcon;
    [SerializeField]
    private Sprite buffReadyIcon;
    private GenericCounterBuff genericCounterRef;
    private BuffController buffController;
    private EntityController entity;
    private int xHitReady;

    private void Awake()
    {
        buffController = gameObject.GetComponentPlugged<BuffController>();
        entity = gameObject.GetComponentPlugged<EntityController>();
        xHitsDoStuff.OnHitsChanged += HitsChanged;
        // Read once here, so later changes to HitsToTrigger are not reflected. With 3, the ready
        // state is at 2 hits.
        xHitReady = xHitsDoStuff.HitsToTrigger - 1;
        // An empty string falls back to the enum name of buffId.
        if(buffIdNew == "")
        {
            buffIdNew = buffId.ToString();
        }
    }
    private void Start()
    {
        CreateIcon();
    }

    /// <summary>
    /// Shows hits + 1. With HitsToTrigger 3, the counter starts at 1 and shows 2 after one hit. It
    /// turns to the ready icon after two, then returns to 1 after the third.
    /// </summary>
    private void HitsChanged(int hits)
    {
        if(hits == xHitReady)
        {
            genericCounterRef.ChangeSprite(buffReadyIcon);
            genericCounterRef.ClearCounter();
            return;
        }
        genericCounterRef.ChangeSprite(buffCountIcon);
        genericCounterRef.SetValue(hits + 1, true);
    }

    /// <summary>
    /// Creates the buff once; repeat calls return early.
    /// </summary>
    private void CreateIcon()
    {
        if(genericCounterRef != null)
        {
            return;
        }
        genericCounterRef = new GenericCounterBuff(1, buffIdNew, buffCountIcon);
        buffController.ReceiveBuff(genericCounterRef, entity);
    }
    private void ClearIcon()
    {
        if (genericCounterRef == null)
        {
            return;
        }
        buffController.RemoveBuff(buffIdNew);
    }
}
