/*
 * Shows one hero in the hero pool grid, with its two synergies, and tracks whether the shop may
 * offer that hero. HeroPool creates each cell, calls Setup, then calls Select or Deselect, which
 * move the hero between HeroDataManager's possibleHeroes and removedHeroesPool lists. Toggle flips
 * that state on player input, and UpdateShopPool refreshes the shop and the counter in the pool
 * title. On controller focus, OnSelect scrolls the list to the cell and registers its input state;
 * OnDeselect and OnDisable unregister it.
 */
using DG.Tweening;
using Lean.Localization;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HeroCellPool : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler, ITooltipHaver
{
    [SerializeField] private Image icon;
    [SerializeField] private Image bg;
    [SerializeField] private Image selectedPointer;
    [SerializeField] private Image selectedButton;
    [SerializeField] private Sprite lockedSprite;
    [SerializeField] private Sprite lockedBg;
    [SerializeField] private Color hiddenColor;
    [SerializeField] private Image synergyIcon;
    [SerializeField] private Image synergyIcon2;

    [SerializeField] private SynergyTooltip synergyTooltip;
    [SerializeField] private SynergyTooltip synergyTooltip2;

    /// <summary>
    /// Setup finds a pool in the scene, but HeroPool.AddHero replaces it with the creating pool
    /// right afterwards; UpdateShopPool reads the pool's cells and title.
    /// </summary>
    public HeroPool pool;
    /// <summary>
    /// Starts true, but AddHero always calls Select or Deselect right after Setup, so the value
    /// seen at runtime comes from there.
    /// </summary>
    public bool selected = true;
    public HeroDataRework data;

    /// <summary>
    /// Set to true by Setup for locked heroes. It blocks Toggle, limits the cursor options to
    /// Shift, and keeps the randomizers from touching the cell.
    /// </summary>
    public bool lockedHero = false;

    [SerializeField] private Vector3 offset;

    public InputStateBase InputState = null;
    public ScrollRect ScrollRect;
    /// <summary>
    /// Holds the movement type from before OnSelect forced Unrestricted. Unrestricted is the enum's
    /// first value and so the default, which means OnDeselect leaves the ScrollRect alone unless
    /// OnSelect took the controller path.
    /// </summary>
    private ScrollRect.MovementType originalScroll;

    private void Awake()
    {
        // Builds the options from lockedHero as serialized at Awake time. Setup runs later and
        // replaces them through RedrawOptions, so both places must list the same actions.
        InputState = new PointerStateBase(gameObject)
        { 
            Offset = offset,
            CursorOptions = !lockedHero 
            ? new()
            {
                (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Action), "InputSelect"),
                (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift")
            }
            : new()
            {
                (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift")
            }
        };
    }

    /// <summary>
    /// Expects a hero with at least two HeroSynergies entries. A null hero skips the hero visuals
    /// but still gets the locked or unlocked handling. The selected look is applied afterwards by
    /// Select or Deselect.
    /// </summary>
    public void Setup(HeroDataRework _hero, bool _locked)
    {
        bg.color = Color.gray;
        if (_hero)
        {
            this.data = _hero;
            icon.sprite = _hero.Sprite;
            bg.sprite = ItemManager.Instance.RarityStringToSpriteBorder("common");
            selectedPointer.enabled = false;
            selectedButton.color = hiddenColor;
            synergyIcon.sprite = _hero.HeroSynergies[0].Sprite;
            synergyIcon2.sprite = _hero.HeroSynergies[1].Sprite;
            synergyIcon.color = _hero.HeroSynergies[0].Color;
            synergyIcon2.color = _hero.HeroSynergies[1].Color;

            synergyTooltip.synergy = _hero.HeroSynergies[0];
            synergyTooltip2.synergy = _hero.HeroSynergies[1];


        }
        if (_locked)
        {
            // Locked visuals override the hero icon and border set above.
            icon.sprite = lockedSprite;
            bg.sprite = lockedBg;
            selectedPointer.enabled = false;
            selectedButton.color = hiddenColor;
            this.lockedHero = true;

            if (InputState != null)
            {
                var pointerState = InputState as PointerStateBase;
                pointerState.RedrawOptions(new()
                {               
                    (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift")
                });
            }
        }
        else
        {
            if (InputState != null)
            {
                var pointerState = InputState as PointerStateBase;
                pointerState.RedrawOptions(new()
                {
                    (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Action), "InputSelect"),
                    (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Shift), "InputShift")
                });
            }
        }
        pool = FindObjectOfType<HeroPool>();
    }

    public void Toggle()
    {
        // Blocks deselecting once possibleHeroes is at or below the minimum. For example, with a
        // minimum of 10 and 10 possible heroes, a selected cell stays selected, while an
        // unselected cell can still be added.
        if (selected && HeroDataManager.Instance.possibleHeroes.Count <= HeroDataManager.Instance.minimumHeroesInThePool)
            return;

        if (lockedHero)
            return;

        selected = !selected;

        if (selected)
            Select();
        else
            Deselect();

        // Refreshes after the lists changed, so the shop and the counter see the new pool.
        UpdateShopPool();
    }

    /// <summary>
    /// Restarts the first shop offer from the current pool and writes "Shop Heroes
    /// (selected/minimum)" into the title. Locked cells count as unselected because AddHero
    /// deselects them.
    /// </summary>
    public void UpdateShopPool()
    {
        FindObjectOfType<ShopSellerHeroes>().FirstShop();

        int selectedSize = 0;
        pool.cells.ForEach(x => { if (x.selected) selectedSize++; });

        pool.title.text = $"{LeanLocalization.GetTranslationText("Shop Heroes")} ({selectedSize}/{HeroDataManager.Instance.minimumHeroesInThePool})";
    }

    public void Select()
    {
        selected = true;
        selectedPointer.enabled = true;
        selectedButton.color = Color.white;
        bg.color = UnityEngine.Color.white;

        // Keeps the hero in only one of the two lists; the Contains checks stop repeated calls
        // from adding duplicates.
        if (HeroDataManager.Instance.removedHeroesPool.Contains(data))
            HeroDataManager.Instance.removedHeroesPool.Remove(data);

        if(!HeroDataManager.Instance.possibleHeroes.Contains(data))
            HeroDataManager.Instance.possibleHeroes.Add(data);

        icon.color = UnityEngine.Color.white;
    }

    public void Deselect()
    {
        selected = false;
        selectedPointer.enabled = false;
        selectedButton.color = hiddenColor;
        bg.color = UnityEngine.Color.gray;

        // Mirror of Select: the hero moves to removedHeroesPool and out of possibleHeroes.
        if (!HeroDataManager.Instance.removedHeroesPool.Contains(data))
            HeroDataManager.Instance.removedHeroesPool.Add(data);

        if (HeroDataManager.Instance.possibleHeroes.Contains(data))
            HeroDataManager.Instance.possibleHeroes.Remove(data);

        icon.color = UnityEngine.Color.gray;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Locked cells show a fixed localized "locked" tooltip instead of the hero's data.
        if (lockedHero)
        {
            TooltipManager.Instance.SetUpTooltipItem(null, LeanLocalization.GetTranslationText("This hero is locked"), null, null, LeanLocalization.GetTranslationText("You can unlock this hero performing challenges."), null);
        }
        else
        {
            TooltipManager.Instance?.SetHeroRework(data);
        }

        AudioMenuOpener.Play(Data.SoundType.Select);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance?.End();
    }

    /// <summary>
    /// Controller counterpart of OnPointerEnter: it anchors the tooltip at the cell before filling
    /// it, and plays no sound.
    /// </summary>
    public void ShowTooltip()
    {
        TooltipManager.SetControllerPosition(transform.position);
        if (lockedHero)
        {
            TooltipManager.Instance.SetUpTooltipItem(null, LeanLocalization.GetTranslationText("This hero is locked"), null, null, LeanLocalization.GetTranslationText("You can unlock this hero performing challenges."), null);
        }
        else
        {
            TooltipManager.Instance?.SetHeroRework(data);
        }
    }

    public void HideTooltip()
    {
        TooltipManager.Instance?.End();
    }

    public virtual void OnSelect(BaseEventData eventData)
    {
        AudioMenuOpener.Play(Data.SoundType.Select);

        // With the mouse active, the view is not scrolled; only the input state is pushed.
        if (InputManager.IsMouseActive)
        {
            InputManager.AddState(InputState);
            return;
        }

        // Forces a layout pass so the positions read below are current, and stops scroll inertia
        // that would move the content after the jump.
        Canvas.ForceUpdateCanvases();
        ScrollRect.StopMovement();

        Vector3 offset = ScrollRect.viewport.localPosition;
        Vector3 parentOffset = transform.parent.localPosition;

        originalScroll = ScrollRect.movementType;
        // Unrestricted keeps elastic or clamped movement from pulling the content back from the
        // position set below.
        ScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
        // Keeps x and sets y to the negative sum of the viewport's and the cell parent's local y,
        // which brings the parent row into view.
        Vector2 outPos = new Vector2(ScrollRect.content.localPosition.x, -(offset.y + parentOffset.y));
        ScrollRect.content.localPosition = outPos;

        InputManager.AddState(InputState);
    }

    public virtual void OnDeselect(BaseEventData eventData)
    {
        // Restores only a saved type other than Unrestricted, so a cell that never scrolled does
        // not overwrite the ScrollRect's setting.
        if (originalScroll != ScrollRect.MovementType.Unrestricted)
            ScrollRect.movementType = originalScroll;

        InputManager.RemoveState(InputState);
    }

    private void OnDisable()
    {
        // Also runs when the cell is destroyed with its panel, so the cell's input state does not
        // stay registered.
        InputManager.RemoveState(InputState);
    }
}
