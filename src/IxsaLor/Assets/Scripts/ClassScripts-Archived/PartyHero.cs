/*
 * Runs one party slot in the shop screen and keeps the hero shown there in step with the slot at
 * position Index in PartyData.Instance.HeroesRework. Pointer, drag, drop and hotkey events all
 * pass through FilterDragInteraction, which decides by the dragged object's component whether to
 * add tokens, equip or buy items, swap with another slot or buy a shop hero. SetHero and SetSold
 * are the only methods here that write the shared party slot, so they also refresh the tier, item
 * and particle displays. While a drag hovers over the slot, DraggerContext shows a tooltip and
 * sound that follow the same rules as the drop, but it does not change any state.
 */
using UnityEngine;
using Data;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Lean.Localization;
using DG.Tweening;

public class PartyHero : MonoBehaviour, ISelectHandler, IEventSystemHandler, IDeselectHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler, IHotkeyObject, ITooltipHaver
{
    /// <summary>
    /// Read from this object in Awake.
    /// </summary>
    public Selectable Selectable { get; set; }
    [SerializeField] private ShopItemCellImage cellImage;
    [SerializeField] private ShopHeroTier heroTier;
    [SerializeField] public ShopHeroItems heroItems;
    [SerializeField] private ParticleBoxTrigger particleTrigger;
    [SerializeField] public ParticleBoxControl particleBox;
    [SerializeField] public BounceOnTrigger animationFeedback;
    [SerializeField] ParticleSystem synergyParticleEffect;
    /// <summary>
    /// Pressing this key in Update drops the object currently held for WASD triggering onto this
    /// slot, in the same way as a mouse drop.
    /// </summary>
    [SerializeField] KeyCode keyboardKey;
    [SerializeField] GameObject consumeFx;
    /// <summary>
    /// A locked slot refuses heroes moved in or out, but it still accepts tokens and items, because
    /// those checks come before the Locked check in HotkeyCanReceive and FilterDragInteraction.
    /// </summary>
    public bool Locked;
    /// <summary>
    /// Position of this slot in PartyData.Instance.HeroesRework, and the key passed to
    /// GetPositionName for tooltips.
    /// </summary>
    public int Index;
    public HeroDataRework HeroDataL;
    /// <summary>
    /// Created once in Awake. OnSelect pushes it to the InputManager and OnDeselect removes it.
    /// </summary>
    private InputStateBase inputState;
    /// <summary>
    /// When false, Shift plus right-click on the slot does not sell the hero.
    /// </summary>
    public bool canAutoSell = true;
    /// <summary>
    /// Raised by BuyHero after a purchase, with the shop hero's data.
    /// </summary>
    public Action<HeroDataRework> OnBuyHero;

    void Awake()
    {
        inputState = new PartyHeroInputState(gameObject);
        Selectable = GetComponent<Selectable>();
    }

    void Start()
    {

        // Only a hero whose ID is "king" gets SetMaxLoopLevel before the cell is first drawn.
        if (HeroDataL != null && HeroDataL.ID == "king")
        {
            HeroDataL.SetMaxLoopLevel();
        }
        RefreshCell();
    }

    public void OnSelect(BaseEventData eventData)
    {
        AudioMenuOpener.Play(SoundType.TICK_SPECIAL);
        InputManager.AddState(inputState);

    }
    public void OnDeselect(BaseEventData eventData)
    {
        InputManager.RemoveState(inputState);
    }

    public void ShowTooltip()
    {
        if (HeroDataL == null)
        {
            return;
        }
        TooltipManager.SetControllerPosition(transform.position);
        TooltipManager.Instance?.SetHeroRework(HeroDataL);
    }

    public void HideTooltip()
    {
        TooltipManager.Instance?.End();
    }

    public void RefreshCell()
    {
        // Pulls the hero from the shared party slot. SetHero writes the same value back to that
        // slot, so calling this again gives the same result.
        SetHero(PartyData.Instance.HeroesRework[Index]);
        SpawnSynergyFeedback();
    }

    private void Update()
    {
        // Mirrors a mouse drop. The held object is treated as if it had been dropped here, with
        // rightClick left false.
        if (Input.GetKeyDown(keyboardKey)
            && ShopPartyCellOwner.Instance.ObjectToTrigger)
        {
            FilterDragInteraction(ShopPartyCellOwner.Instance.ObjectToTrigger.gameObject);
        }
    }

    /// <summary>
    /// Uses the same order of checks as FilterDragInteraction, so hotkey highlighting matches what
    /// a drop would do. Tokens and items are handled before Locked is checked, and heroes after it.
    /// </summary>
    public bool HotkeyCanReceive(GameObject selectedObject)
    {
        ShopTokenDisplay shopTokenDisplay = selectedObject.GetComponent<ShopTokenDisplay>();
        if (shopTokenDisplay)
        {
            return CanReceiveToken(shopTokenDisplay);
        }
        PartyItem partyItem = selectedObject.GetComponent<PartyItem>();
        if (partyItem)
        {
            if (HeroDataL)
            {
                if (!partyItem.heroController)
                {
                    return true;
                }
                // An item from another hero's cell is accepted. An item that already belongs to
                // this hero is refused.
                return partyItem.heroController.HeroDataL != HeroDataL ? true : false;
            }
            return false;
        }
        ShopItem shopItem = selectedObject.GetComponent<ShopItem>();
        if (shopItem)
        {
            // A shop item can go only onto an occupied slot. The Unity object converts to bool
            // here.
            return HeroDataL;
        }
        if (Locked)
        {
            return false;
        }
        PartyHero anotherPartyHero = selectedObject.GetComponent<PartyHero>();
        if (anotherPartyHero)
        {
            // A slot cannot take its own hero.
            return anotherPartyHero != this;
        }
        ShopHero shopHero = selectedObject.GetComponent<ShopHero>();
        if (shopHero)
        {
            if (HeroDataL)
            {
                return CanConsumeShopHero(shopHero);
            }
            // An empty slot accepts any shop hero. An occupied slot accepts one only if the heroes
            // share a synergy and the hero can still level.
            return true;
        }
        return false;
    }

    public void SetHero(HeroDataRework heroData)
    {
        // A null or destroyed hero turns the call into clearing the slot, so SetHero(null) is the
        // same as SetSold.
        if (!heroData)
        {
            particleBox.SetIfIsOccupied(false);
            SetSold();
            return;
        }
        particleBox.SetIfIsOccupied(true);
        HeroDataL = heroData;

        // Writes to the shared party array, which is how swaps and purchases reach PartyData.
        PartyData.Instance.HeroesRework[Index] = HeroDataL;
        TooltipAttributeOperator tooltipOperator = HeroDataL.GetComponent<TooltipAttributeOperator>();
        tooltipOperator.SetPosition(this);
        // EnterParty runs only when the hero object is not already under HeroHolder. A swap
        // between party slots keeps the parent, so it skips this step.
        if (heroData.transform.parent != PartyData.Instance.HeroHolder)
        {
            heroData.transform.SetParent(PartyData.Instance.HeroHolder);
            tooltipOperator.EnterParty(false);
        }

        RefreshImage();
        // The tier display gets the total level, the total max level and the token progress toward
        // the next level.
        heroTier.SetUp(heroData.GetTotalLevel(), heroData.GetTotalMaxLevel(), heroData.TokensForNextLevel, heroData.Tokens);
        heroItems.SetUp(heroData);
        animationFeedback.AnimateBounce();
        // Filling the slot can change whether an item cell is free.
        CheckIfCanReceiveItems();
    }

    public void RefreshImage()
    {
        if (HeroDataL)
        {
            cellImage.SetHero(HeroDataL);
            return;
        }
        particleBox.SetIfIsOccupied(false);
        SetSold();
    }

    public void SpawnSynergyFeedback()
    {
        if (synergyParticleEffect && HeroDataL)
        {
            // For each synergy of this hero, every PartyHero in the scene with a synergy of the
            // same Name gets a particle effect tinted with that synergy's colour. This slot
            // matches itself too. A slot that shares two synergies gets two effects.
            foreach (SynergyData synergy in HeroDataL.HeroSynergies)
            {
                foreach (PartyHero hero in FindObjectsOfType<PartyHero>())
                {
                    if (hero.HeroDataL != null)
                    {
                        if (hero.HeroDataL.HeroSynergies.Exists(_syn => _syn.Name == synergy.Name))
                        {
                            ParticleSystem.MainModule particleAux = Instantiate(synergyParticleEffect, hero.transform.position, Quaternion.identity, hero.transform).main;
                            particleAux.startColor = synergy.Color;
                        }
                    }
                }
            }
        }
    }

    public void SetSold()
    {
        if (HeroDataL)
        {
            // The tooltip operator is told before the reference is dropped, because after that
            // line the hero can no longer be reached.
            HeroDataL.GetComponent<TooltipAttributeOperator>().SetSold(this);
        }
        HeroDataL = null;
        PartyData.Instance.HeroesRework[Index] = null;
        cellImage.SetSold();
        heroTier.Clear();
        heroItems.Clear();
        CheckIfCanReceiveItems();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Checked through the legacy Input API instead of eventData.button. Right-click never
        // starts the full pick or drag context.
        if (Input.GetMouseButtonDown(1)) // Right click
        {
            BasePick();
            if (!Locked && canAutoSell)
            {
                // Shift plus right-click sells the hero, unless the slot is locked or canAutoSell
                // is off. A plain right-click only pets a Petable hero.
                if (InputManager.PlayerControls.ShopActions.Shift.IsPressed())
                {
                    // Sell
                    ShopSellPoint.Instance.SellHero(this);
                    return;
                }
            }
            if (HeroDataL && HeroDataL.Petable)
            {
                cellImage.PetDance();
            }
            return;
        }
        else if (Locked)
        {
            // A locked slot gets the highlight and sell-point feedback without the drag context,
            // so its hero cannot be shown as movable.
            BasePick();
        }
        else
        {
            FullPick();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Unpick();
    }

    private void BasePick()
    {
        if (HeroDataL == null)
        {
            return;
        }
        // Registers this slot as the object that a hotkey or keyboard key will drop onto another
        // slot.
        ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(gameObject);
        TooltipManager.Instance?.End();
        ShopSellPoint shopSellPoint = FindObjectOfType<ShopSellPoint>();
        if (shopSellPoint)
        {
            // The sell point bounces and brightens to hint that it can take the picked hero.
            shopSellPoint.GetComponent<BounceOnTrigger>().AnimateBounce();
            shopSellPoint.GetComponent<BrightOnTrigger>().AnimateBright();
        }
    }

    public void FullPick()
    {
        if (HeroDataL == null)
        {
            return;
        }

        // FullPick builds on BasePick by adding hotkey highlights, particles, the dragger context
        // and fading the cell.
        HotkeyManager.ShowHotkeyObjects(gameObject);
        BasePick();
        particleTrigger.TriggerApply();
        DraggerContainer.Instance.SetUpContex(HeroDataL);
        cellImage.Fade();
    }

    public void Unpick()
    {
        // Undoes both BasePick and FullPick. It is safe to call on an empty slot because the cell
        // fade is restored only when a hero is present.
        HotkeyManager.HideHotkeyObjects();
        ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(null);
        TooltipManager.Instance?.End();
        DraggerContainer.Instance.End();
        if (particleTrigger) particleTrigger.TriggerRemove();
        if (HeroDataL) cellImage.DeFade();
    }

    public void OnDrop(PointerEventData eventData)
    {
        // A right-button drop only reaches the token branch of FilterDragInteraction.
        FilterDragInteraction(eventData.pointerDrag, eventData.button == PointerEventData.InputButton.Right);
    }

    public void FilterDragInteraction(GameObject pointerDrag, bool rightClick = false)
    {
        // Clears the held WASD object first, so a keyboard trigger cannot fire twice for the same
        // pick.
        ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(null);

        ShopTokenDisplay shopTokenDisplay = pointerDrag.GetComponent<ShopTokenDisplay>();
        if (shopTokenDisplay && HeroDataL)
        {
            // Each branch releases the dragged object through its OnPointerUp(null) before acting,
            // which ends that source's pick state.
            shopTokenDisplay.OnPointerUp(null);
            animationFeedback.AnimateBounce();
            ReceiveToken(shopTokenDisplay);
            return;
        }
        if (rightClick)
        {
            return;
        }
        else
        {
            PartyItem partyItem = pointerDrag.GetComponent<PartyItem>();
            if (partyItem && HeroDataL)
            {
                partyItem.OnPointerUp(null);
                ReceiveItem(partyItem);
                return;
            }
            ShopItem shopItem = pointerDrag.GetComponent<ShopItem>();
            if (shopItem && HeroDataL)
            {
                shopItem.OnPointerUp(null);
                ReceiveBoughtItem(shopItem);
                return;
            }
            // Only heroes are blocked by Locked. Tokens and items were handled above.
            if (Locked)
            {
                AudioMenuOpener.Play(SoundType.IMPOSSIBLE);
                return;
            }
            PartyHero partyHero = pointerDrag.GetComponent<PartyHero>();
            if (partyHero)
            {
                partyHero.OnPointerUp(null);
                SwapHero(partyHero);
                return;
            }
            ShopHero shopHero = pointerDrag.GetComponent<ShopHero>();
            if (shopHero)
            {
                shopHero.OnPointerUp(null);
                BuyHero(shopHero);
                return;
            }
            // Anything not recognised, or an item or token dropped on an empty slot, only plays
            // the failure sound.
            AudioMenuOpener.Play(SoundType.IMPOSSIBLE);
            return;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (HeroDataL == null || Locked)
        {
            // Setting pointerDrag to null cancels the drag, so an empty or locked slot can never
            // be dragged from.
            eventData.pointerDrag = null;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.dragging)
        {
            // Any drag that enters a slot hides the tutorial hint if one is in the scene.
            TutorialMaw tutorialMaw = FindObjectOfType<TutorialMaw>();
            if (tutorialMaw)
            {
                tutorialMaw.Hide();
            }
            DraggerContext(eventData);
            return;
        }
        AudioMenuOpener.Play(SoundType.TICK_SPECIAL);
        if (HeroDataL)
        {
            heroItems.Fader(true);
            TooltipManager.Instance?.SetHeroRework(HeroDataL);
        }
        else
        {
            // An empty slot shows its localized position name and a hint about dragging shop
            // heroes onto it.
            TooltipManager.Instance?.SetUp("",
                LeanLocalization.GetTranslationText(GetPositionName(Index)),
                "",
                LeanLocalization.GetTranslationText("BuyShopHeroesDraggingHere")
            );
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance?.End();
        if (HeroDataL)
        {
            heroItems.Fader(false);
        }
    }

    private void SwapHero(PartyHero partyHero)
    {
        // Only the source slot's lock is checked here. This slot's lock was already checked in
        // FilterDragInteraction.
        if (partyHero.Locked)
        {
            AudioMenuOpener.Play(SoundType.IMPOSSIBLE);
            return;
        }
        // Swaps the occupied flags. SetHero below then sets each flag again from the hero it
        // receives, so an empty side still ends up unoccupied.
        bool auxOccupied = partyHero.particleBox.GetIfIsOccupied();
        partyHero.particleBox.SetIfIsOccupied(particleBox.GetIfIsOccupied());
        particleBox.SetIfIsOccupied(auxOccupied);

        // The current hero is saved first because SetHero with a null partner would clear
        // HeroDataL through SetSold.
        HeroDataRework auxHero = HeroDataL;
        SetHero(partyHero.HeroDataL);
        partyHero.SetHero(auxHero);
        SpawnSynergyFeedback();

        AudioMenuOpener.Play(SoundType.MENU_SWAP);

        CheckIfCanReceiveItems();
    }

    bool CanConsumeShopHero(ShopHero shopHero)
    {
        // Consuming needs at least one shared synergy, and the hero must be below max level unless
        // the CreativeMode preference is 1.
        return HeroesShareSynergy(HeroDataL, shopHero.HeroDataL) && (!HeroDataL.IsMaxLevel() || PlayerPrefs.GetInt("CreativeMode", 0) == 1);
    }

    public void BuyHero(ShopHero shopHero)
    {
        if (!shopHero)
        {
            return;
        }
        if (!shopHero.HeroDataL)
        {
            return;
        }
        // While the JustKingRun preference is 1, no shop hero can be bought into the party.
        if (PlayerPrefs.GetInt("JustKingRun", 0) == 1)
        {
            return;
        }

        if (HeroDataL && !CanConsumeShopHero(shopHero))
        {
            AudioMenuOpener.Play(SoundType.IMPOSSIBLE);
            return;
        }

        int cost = ShopSellPoint.Instance.HeroGoldCost(shopHero.HeroDataL);
        // Leveling with a hero that shares a synergy costs the buy price minus the sell price. For
        // example, a cost of 3 and a sell value of 1 gives 2 gold. An empty slot pays the full
        // cost.
        if (HeroDataL && HeroesShareSynergy(HeroDataL, shopHero.HeroDataL))
        {
            cost = ShopSellPoint.Instance.HeroGoldCost(shopHero.HeroDataL) - ShopSellPoint.Instance.HeroGoldOnSell(shopHero.HeroDataL);
        }
        if (cost > ShopData.Instance.Gold)
        {
            AudioMenuOpener.Play(SoundType.IMPOSSIBLE);
            return;
        }

        particleBox.SetIfIsOccupied(true);

        ShopData.Instance.ChangeGold(-cost, true);
        // An empty slot places the shop hero itself. An occupied slot with a shared synergy turns
        // the shop hero into tokens for the existing hero. The earlier check makes sure any other
        // occupied slot has already returned.
        if (!HeroDataL || !HeroesShareSynergy(HeroDataL, shopHero.HeroDataL))
        {
            PlaceHero(shopHero);
        }
        else
        {
            LevelHero(shopHero);
        }
        SpawnSynergyFeedback();
        shopHero.SetSold();
        OnBuyHero?.Invoke(shopHero.HeroDataL);
        CheckIfCanReceiveItems();

        // Runs after PlaceHero or LevelHero, so HeroDataL is the hero now in this slot. On a
        // placement that is the bought hero, and on a level-up it is the existing one.
        OnPurchaseEffect[] onPurchaseEffects = HeroDataL.GetComponents<OnPurchaseEffect>();
        foreach (OnPurchaseEffect onPurchaseEffect in onPurchaseEffects)
        {
            onPurchaseEffect.Purchase(HeroDataL, this);
        }
    }

    bool HeroesShareSynergy(HeroDataRework _heroA, HeroDataRework _heroB)
    {
        // A missing hero on either side counts as no shared synergy. Names are compared, not
        // object references.
        if (!_heroA || !_heroB)
        {
            return false;
        }
        foreach (SynergyData _synA in _heroA.HeroSynergies)
        {
            foreach (SynergyData _synB in _heroB.HeroSynergies)
            {
                if (_synA.Name == _synB.Name)
                {
                    return true;
                }
            }
        }
        return false;
    }

    void LevelHero(ShopHero shopHero)
    {
        // Each pair from ConsumeHero is a synergy and a token amount. Only synergies the slot hero
        // has are spent, and the loop stops at the first pair that gains a level, so later pairs
        // are not used.
        foreach ((SynergyData, int) synergyAmount in ShopSellPoint.Instance.ConsumeHero(shopHero.HeroDataL))
        {
            if (HeroDataL.HeroSynergies.Contains(synergyAmount.Item1))
            {
                if (ConsumeToken(synergyAmount.Item1, synergyAmount.Item2))
                {
                    return;
                }
            }
        }
    }

    void PlaceHero(ShopHero shopHero)
    {
        SetHero(shopHero.HeroDataL);
        // The synergy manager is told about the hero only when it is newly placed, not when it is
        // leveled.
        Synergies.SynergyManager.Instance.AddHero(shopHero.HeroDataL);
    }

    bool ConsumeToken(SynergyData synergy, int amount)
    {
        // Returns false without spending anything if the hero lacks the synergy or is capped.
        if (!CanReceiveToken(synergy))
        {
            return false;
        }

        // Caps spending at the tokens left for the current level. For example, with
        // TokensForNextLevel 3, Tokens 1 and amount 5, at most 2 XP are added, so one call can
        // cross at most one level boundary.
        int xpToNextLevel = HeroDataL.TokensForNextLevel - HeroDataL.Tokens;
        int initialLevel = HeroDataL.GetTotalLevel();
        // The level events are subscribed only for this loop, so LevelUpAux reacts only to
        // level-ups caused here. The handlers are removed right after the loop.
        HeroDataL.OnLevelChange += LevelUpAux;
        HeroDataL.OnLoopLevelChange += LevelUpAux;
        for (int i = 0; i < amount && i < xpToNextLevel; i++)
        {
            // Stops as soon as AddXP reports failure. A token is taken from the panel only for XP
            // that was actually added.
            if (!HeroDataL.AddXP()) break;

            ShopTokenPanel.Instance.TakeTokens((synergy, 1));
           
        }
        HeroDataL.OnLevelChange -= LevelUpAux;
        HeroDataL.OnLoopLevelChange -= LevelUpAux;

        bool gainedLevel = false;
        // Whether a level was gained is judged by comparing total levels before and after.
        // LevelHero uses this result to decide when to stop.
        if (initialLevel != HeroDataL.GetTotalLevel())
        {
            heroTier.GainTokens();
            gainedLevel = true;
        }
        heroTier.SetUp(HeroDataL.GetTotalLevel(), HeroDataL.GetTotalMaxLevel(), HeroDataL.TokensForNextLevel, HeroDataL.Tokens);
        return gainedLevel;
    }

    void LevelUpAux(int level)
    {
        heroTier.LevelUp();
        heroItems.SetUp(HeroDataL);
        // Called once for each level or loop-level change raised during ConsumeToken. It refreshes
        // the tier and items and reports the level-up for achievements.
        AchievementManager.Instance.TriggerHeroLevelUp(HeroDataL);
    }

    void ReceiveToken(ShopTokenDisplay token)
    {
        SynergyData synergy = token.Data;
        // A single-token display gives one token, otherwise its whole count. ConsumeToken then
        // limits this to what the hero can take.
        int amount = token.singleToken ? 1 : token.GetCount();

        if (!CanReceiveToken(token))
        {
            return;
        }
        ConsumeToken(synergy, amount);
        AudioMenuOpener.Play(SoundType.BUY_TOKEN);
    }

    public bool CanReceiveToken(ShopTokenDisplay token)
    {
        SynergyData synergy = token.Data;
        if (!HeroDataL)
        {
            return false;
        }
        // Find returns the matching synergy or null, so this checks that the hero lists this exact
        // synergy object.
        if (!HeroDataL.HeroSynergies.Find(a => a == synergy))
        {
            return false;
        }
        if (HeroDataL.IsMaxLevel() && (PlayerPrefs.GetInt("CreativeMode", 0) != 1))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Applies the same rules as the token overload, but works from the synergy directly.
    /// ConsumeToken uses this overload.
    /// </summary>
    public bool CanReceiveToken(SynergyData synergy)
    {
        if (!HeroDataL)
        {
            return false;
        }
        if (!HeroDataL.HeroSynergies.Find(a => a == synergy))
        {
            return false;
        }
        if (HeroDataL.IsMaxLevel() && (PlayerPrefs.GetInt("CreativeMode", 0) != 1))
        {
            return false;
        }
        return true;
    }

    void ReceiveItem(PartyItem partyItem)
    {

        if (!partyItem)
        {
            return;
        }
        // A consumable item is used up instead of being equipped. It is applied to the
        // EntityController plugged into the hero, and the source cell is cleared.
        if (partyItem.ItemDataL && partyItem.ItemDataL.IsConsumable)
        {
            EntityController target = HeroDataL.gameObject.GetComponentPlugged<EntityController>();
            partyItem.ItemDataL.EquipItem(target, false);
            partyItem.SetSold();
            WickedAudio.Instance.Play("consume");
            if (consumeFx)
            {
                // The effect is parented to this slot and destroyed after 2 seconds.
                Destroy(Instantiate(consumeFx, transform), 2f);
            }
            return;
        }

        // A non-consumable item goes into the first empty item cell. If every cell is full,
        // nothing happens and the item stays where it was.
        PartyItem partyItemAux = heroItems.GetEmptyItemCell();
        if (partyItemAux)
        {
            partyItemAux.SwapItem(partyItem);
        }

        CheckIfCanReceiveItems();
    }

    public void ReceiveBoughtItem(ShopItem shopItem)
    {
        // If the hero has no empty item cell, the purchase is not made.
        PartyItem partyItemAux = heroItems.GetEmptyItemCell();
        if (partyItemAux)
        {
            partyItemAux.BuyItem(shopItem);
        }

        CheckIfCanReceiveItems();
    }
    public void CheckIfCanReceiveItems()
    {
        // The particle box shows whether there is room for another item. SetHero, SetSold, swaps,
        // purchases and item changes all call this.
        if (!heroItems.GetEmptyItemCell())
        {
            particleBox.SetIfCanReceiveItems(false);
        }
        else
        {
            particleBox.SetIfCanReceiveItems(true);
        }
    }

    string GetPositionName(int index)
    {
        // Maps slot indices 0 to 4 to localization keys. Any other index returns an empty string.
        switch (index)
        {
            case 0:
                return "Front";
            case 1:
                return "Left";
            case 2:
                return "Back";
            case 3:
                return "Right";
            case 4:
                return "Center";
            default:
                return "";
        }
    }

    private void DraggerContext(PointerEventData eventData)
    {
        // Preview only: sets the tooltip and plays a sound for what dropping here would do, and
        // changes no party state. The order of checks is shop hero, party hero, token, then item,
        // which matches the drop rules.
        if (!eventData.pointerDrag)
        {
            return;
        }
        ShopHero shopHero = eventData.pointerDrag.GetComponent<ShopHero>();
        if (shopHero)
        {
            if (Locked)
            {
                TooltipManager.Instance?.SetUp("",
                    new ColoredText("X", Color.red) + " " + LeanLocalization.GetTranslationText("CantMoveHere") + " " + new ColoredText("X", Color.red),
                    "",
                    LeanLocalization.GetTranslationText("Find another spot!")
                );
                AudioMenuOpener.Play(SoundType.IMPOSSIBLE);
                return;
            }
            // For an occupied slot, the preview follows the order of BuyHero's checks: no shared
            // synergy, then max level, then the consume notice.
            if (HeroDataL)
            {
                if (!HeroesShareSynergy(HeroDataL, shopHero.HeroDataL))
                {
                    TooltipManager.Instance?.SetUp("",
                        new ColoredText("X", Color.red) + " " + LeanLocalization.GetTranslationText("PositionOccupied") + " " + new ColoredText("X", Color.red),
                        "",
                        LeanLocalization.GetTranslationText("SellmeOrFindAnotherSpot")
                    );
                    AudioMenuOpener.Play(SoundType.IMPOSSIBLE);
                    return;
                }
                if (HeroDataL.IsMaxLevel() && (PlayerPrefs.GetInt("CreativeMode", 0) != 1))
                {
                    TooltipManager.Instance?.SetUp("",
                        new ColoredText("X", Color.red) + " " + LeanLocalization.GetTranslationText("Already at max level!") + " " + new ColoredText("X", Color.red)
                    );
                    AudioMenuOpener.Play(SoundType.IMPOSSIBLE);
                    return;
                }
                TooltipManager.Instance?.SetUp(LeanLocalization.GetTranslationText("Costs") + " " + new ColoredText("2", Color.yellow) + " " + LeanLocalization.GetTranslationText("gold"),
                        "",
                        "",
                        LeanLocalization.GetTranslationText("The shop hero will be") + " " + new ColoredText(LeanLocalization.GetTranslationText("consumed"), Color.red) + ".");
                return;
            }
            // For an empty slot, shows the full buy price from HeroGoldCost, or the JustKingRun
            // refusal.
            if (shopHero && shopHero.HeroDataL)
            {
                if (PlayerPrefs.GetInt("JustKingRun", 0) == 1)
                {
                    TooltipManager.Instance?.SetUp("",
                        new ColoredText("X", Color.red) + " " + LeanLocalization.GetTranslationText("CantMoveHere") + " " + new ColoredText("X", Color.red),
                        "",
                        LeanLocalization.GetTranslationText("JustKingRunCantBuy")
                    );
                    AudioMenuOpener.Play(SoundType.IMPOSSIBLE);
                    return;
                }
                string gold = LeanLocalization.GetTranslationText("gold");
                TooltipManager.Instance?.SetUp("",
                    LeanLocalization.GetTranslationText("This slot is empty"),
                    LeanLocalization.GetTranslationText("Buy hero for") + $" {new ColoredText($"{ShopSellPoint.Instance.HeroGoldCost(shopHero.HeroDataL)} " + gold, Color.yellow)}"
                );
            }
            AudioMenuOpener.Play(SoundType.TICK_SPECIAL);
            return;
        }
        PartyHero partyHero = eventData.pointerDrag.GetComponent<PartyHero>();
        if (partyHero)
        {
            if (Locked)
            {
                TooltipManager.Instance?.SetUp("",
                    new ColoredText("X", Color.red) + " " + LeanLocalization.GetTranslationText("CantMoveHere") + " " + new ColoredText("X", Color.red),
                    "",
                    LeanLocalization.GetTranslationText("Find another spot!")
                );
                AudioMenuOpener.Play(SoundType.IMPOSSIBLE);
                return;
            }
            // The swap preview names both positions, from the dragged slot's index to this slot's
            // index.
            TooltipManager.Instance?.SetUp("",
                LeanLocalization.GetTranslationText("Swap"),
                LeanLocalization.GetTranslationText(GetPositionName(partyHero.Index)) + " <-> " + LeanLocalization.GetTranslationText(GetPositionName(Index)),
                ""
            );
            AudioMenuOpener.Play(SoundType.TICK_SPECIAL);
            return;
        }
        ShopTokenDisplay shopTokenDisplay = eventData.pointerDrag.GetComponent<ShopTokenDisplay>();
        if (shopTokenDisplay)
        {
            if (!HeroDataL)
            {
                return;
            }
            bool exists = false;
            // Compares synergy objects by reference, like CanReceiveToken, not by Name as
            // HeroesShareSynergy does.
            foreach (SynergyData synergy in HeroDataL.HeroSynergies)
            {
                if (synergy == shopTokenDisplay.Data)
                {
                    exists = true;
                    break;
                }
            }
            if (!exists)
            {
                TooltipManager.Instance?.SetUp("",
                    new ColoredText("X", Color.red) + " " +
                    LeanLocalization.GetTranslationText("This hero is not a") + $" {new ColoredText(shopTokenDisplay.Data.GetTranslatedName(), shopTokenDisplay.Data.Color)}! " + new ColoredText("X", Color.red)
                );
                AudioMenuOpener.Play(SoundType.IMPOSSIBLE);
                return;
            }
            if (HeroDataL.IsMaxLevel() && (PlayerPrefs.GetInt("CreativeMode", 0) != 1))
            {
                TooltipManager.Instance?.SetUp("",
                    new ColoredText("X", Color.red) + " " + LeanLocalization.GetTranslationText("Already at max level!") + " " + new ColoredText("X", Color.red)
                );
                AudioMenuOpener.Play(SoundType.IMPOSSIBLE);
                return;
            }
            AudioMenuOpener.Play(SoundType.TICK_SPECIAL);
            return;
        }
        PartyItem partyItem = eventData.pointerDrag.GetComponent<PartyItem>();
        ShopItem shopItem = eventData.pointerDrag.GetComponent<ShopItem>();
        if (partyItem || shopItem)
        {
            if (!HeroDataL)
            {
                return;
            }
            heroItems.Fader(true);
            // Takes the item data from whichever source component is present, trying the party
            // item first.
            ItemData itemDataL = partyItem?.ItemDataL ?? shopItem?.ItemDataL;
            if (itemDataL && itemDataL.IsConsumable)
            {
                TooltipManager.Instance?.SetUp("",
                    LeanLocalization.GetTranslationText("Consume") + " " + LeanLocalization.GetTranslationText("itemTitle_" + itemDataL.Name)
                );
                AudioMenuOpener.Play(SoundType.TICK_SPECIAL);
                return;
            }
            if (!heroItems.GetEmptyItemCell())
            {
                TooltipManager.Instance?.SetUp("",
                    new ColoredText("X", Color.red) + " " + LeanLocalization.GetTranslationText("Too many items!") + " " + new ColoredText("X", Color.red),
                    "",
                    partyItem ? LeanLocalization.GetTranslationText("Replace something.") : ""
                );
                AudioMenuOpener.Play(SoundType.IMPOSSIBLE);
                return;
            }
            AudioMenuOpener.Play(SoundType.TICK_SPECIAL);
            return;
        }
        AudioMenuOpener.Play(SoundType.TICK_SPECIAL);
        return;
    }
}
