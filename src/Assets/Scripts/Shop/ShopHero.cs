/*
 * A shop cell that offers one hero for sale, priced at three per hero level. SetHero fills the
 * image, cost, light and lock icon and points the hero's TooltipAttributeOperator back at this
 * cell. SetSold clears them and removes the hero from ShopData's locked heroes. A left press
 * starts a drag pick through DraggerContainer that pointer up ends, while a right press either
 * sells the hero directly or plays a pet dance. The cell itself accepts no drops.
 */
using Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopHero : MonoBehaviour, ISelectHandler, IEventSystemHandler, IDeselectHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler, ITooltipHaver
{
    [SerializeField]
    private ShopItemCellImage cellImage;

    [SerializeField]
    private ShopSellerCost cellCost;

    [SerializeField]
    private ShopSellerLight cellLight;

    [SerializeField]
    private ShopLockedIcon cellLocker;

    [SerializeField]
    private ParticleBoxTrigger particleTrigger;

    [SerializeField]
    public bool canAutoSell = true;

    public HeroDataRework HeroDataL;

    private InputStateBase inputState;

    public Selectable Selectable { get; set; }

    private void Awake()
    {
        inputState = new ShopHeroInputState(base.gameObject);
        Selectable = GetComponent<Selectable>();
    }

    public void SetHero(HeroDataRework heroData)
    {
        HeroDataL = heroData;
        cellImage.SetHero(HeroDataL);
        // Example: a level 2 hero costs 6.
        cellCost.SetCost(3 * HeroDataL.Level);
        cellLight.SetHeroColor(HeroDataL);
        cellLocker.SetUp();
        if (!HeroDataL)
        {
            return;
        }
        HeroDataL.GetComponent<TooltipAttributeOperator>().SetShop(this);
    }

    public void SetSold()
    {
        // This runs before HeroDataL is cleared because the removal needs the hero reference.
        ShopData.Instance.LockedHeroes.Remove(HeroDataL);
        HeroDataL = null;
        cellImage.SetSold();
        cellCost.SetSold();
        cellLight.SetSold();
        cellLocker.SetSold();
    }

    public void RefreshImage()
    {
        if (HeroDataL)
        {
            cellImage.SetHero(HeroDataL);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (HeroDataL == null)
        {
            return;
        }
        // Any press other than a right click picks the hero for dragging and shows hotkeys. A
        // right press does only the base pick, then sells the hero if Shift is held or makes a
        // petable hero dance.
        if (!Input.GetMouseButtonDown(1))
        {
            FullPick();
            HotkeyManager.ShowHotkeyObjects(base.gameObject);
        }
        else
        {
            BasePick();
            if (canAutoSell && InputManager.PlayerControls.ShopActions.Shift.IsPressed())
            {
                ShopSellPoint.Instance.DirectSellHero(this);
            }
            else if (HeroDataL.Petable)
            {
                cellImage.PetDance();
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Unpick();
    }

    /// <summary>
    /// Shared start of every pick: hides the tutorial hint if present, bounces and brightens the
    /// sell point, and closes the tooltip.
    /// </summary>
    private void BasePick()
    {
        TutorialMaw tutorialMaw = UnityEngine.Object.FindObjectOfType<TutorialMaw>();
        if (tutorialMaw)
        {
            tutorialMaw.Hide();
        }
        ShopSellPoint shopSellPoint = UnityEngine.Object.FindObjectOfType<ShopSellPoint>();
        if (shopSellPoint)
        {
            shopSellPoint.GetComponent<BounceOnTrigger>().AnimateBounce();
            shopSellPoint.GetComponent<BrightOnTrigger>().AnimateBright();
        }
        TooltipManager.Instance?.End();
    }

    /// <summary>
    /// Adds the drag part on top of BasePick: registers the cell for WASD moves, shows the hero in
    /// the dragger and fades the cell until Unpick.
    /// </summary>
    public void FullPick()
    {
        BasePick();
        ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(base.gameObject);
        particleTrigger.TriggerApply();
        DraggerContainer.Instance.SetUpContex(HeroDataL);
        cellImage.Fade();
    }

    /// <summary>
    /// Called on every pointer up, including after a right-click base pick; the image fades back in
    /// only while a hero is still here.
    /// </summary>
    public void Unpick()
    {
        HotkeyManager.HideHotkeyObjects();
        ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(null);
        particleTrigger.TriggerRemove();
        TooltipManager.Instance?.End();
        DraggerContainer.Instance.End();
        if (HeroDataL)
        {
            cellImage.DeFade();
        }
    }

    /// <summary>
    /// Shop cells never accept drops; anything released here just plays the error sound.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        AudioMenuOpener.Play(SoundType.Anprr);
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // No tooltip or sound plays while something is being dragged over the cell.
        if (HeroDataL != null && !eventData.dragging)
        {
            AudioMenuOpener.Play(SoundType.TeamIn);
            TooltipManager.Instance?.SetHeroRework(HeroDataL, null, true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance?.End();
    }

    /// <summary>
    /// Select and deselect add and remove this cell's ShopHeroInputState in pairs.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        AudioMenuOpener.Play(SoundType.TeamIn);
        InputManager.AddState(inputState);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        InputManager.RemoveState(inputState);
    }

    public void ShowTooltip()
    {
        if (!(HeroDataL == null))
        {
            TooltipManager.SetControllerPosition(base.transform.position);
            TooltipManager.Instance?.SetHeroRework(HeroDataL, null, true);
        }
    }

    public void HideTooltip()
    {
        TooltipManager.Instance?.End();
    }
}
