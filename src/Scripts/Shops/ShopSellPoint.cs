/*
 * Acts as the maw that eats heroes and items in exchange for gold and synergy tokens. It sells an
 * object dropped on it, an object picked with the hotkey key in Update, or whatever lands in its
 * linked cell. FilterDragInteraction sends each object to one seller by component type. Shop
 * heroes and shop items are bought and sold in one step for a net gold cost. Party heroes and
 * party items pay out gold. ConsumeHero turns a hero into tokens on the token panel, then passes
 * its items to the bag and destroys it. OnPointerEnter previews each case as a tooltip, and each
 * successful sale ends with the Omnomnom bounce.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using Lean.Localization;
using System.Collections.Generic;

public class ShopSellPoint : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler, IHotkeyObject, ITooltipHaver, ISelectHandler
{
    [SerializeField] private ShopBaseCell cell;
    [SerializeField] private ShopBag itemBag;
    [SerializeField] public ShopTokenPanel tokenPanel;
    [SerializeField] private GameObject tokenFeedbackPrefab;
    [SerializeField] private GameObject mawSpeechBalloon;
    [SerializeField] private KeyCode keyboardKey;
    
    private BounceOnHover bounce;

    public static ShopSellPoint Instance;
    private bool nomin;

    private Sequence sequence;

    private void Awake()
    {
        // A plain static set in Awake, so the sell point that wakes last is the one other code
        // reaches.
        Instance = this;
        bounce = GetComponent<BounceOnHover>();
    }

    void Start()
    {
        if(!cell) return;
        // Any change to the linked cell runs Consume.
        cell.OnCellChanged += Consume;
    }

    private void Update()
    {
        if(Input.GetKeyDown(keyboardKey))
        {
            // A null ObjectToTrigger becomes null here, and FilterDragInteraction then returns at
            // once.
            FilterDragInteraction(ShopPartyCellOwner.Instance.ObjectToTrigger?.gameObject);
        }
    }

    /// <summary>
    /// The cell is cleared and bounces whatever it held, but only hero data is turned into tokens.
    /// </summary>
    private void Consume(ShopBaseCell cell)
    {
        if (cell.ShopData is HeroDataRework) ConsumeHero((HeroDataRework)cell.ShopData);

        cell.ClearCell();
        Omnomnom();        
    }

    /// <summary>
    /// First adds one (synergy, Level) entry per hero synergy to the panel, then spawns Level
    /// feedback objects per synergy. For example, a level 2 hero with 3 synergies adds 3 entries of
    /// 2 tokens each and spawns 6 feedback objects. Then each non-null item gets EquipItem with
    /// true, the items go to the bag, and the hero is destroyed. It returns the same entries it
    /// added.
    /// </summary>
    public List<(SynergyData, int)> ConsumeHero(HeroDataRework heroData)
    {
        List<(SynergyData, int)> cachedTokenList = new List<(SynergyData, int)>();

        // SPAWNA TOKENS
        foreach (SynergyData s in heroData.HeroSynergies)
        {
            // A one-entry list per synergy, so AddTokens, and the panel rebuild inside it, runs
            // once per synergy.
            List<(SynergyData, int)> tmp = new List<(SynergyData, int)>();
            tmp.Add((s, heroData.Level));

            tokenPanel.AddTokens(tmp);
            cachedTokenList.AddRange(tmp);

            
        }

        foreach (SynergyData s in heroData.HeroSynergies)
        {
            // FEEDBACK DOS TOKENS ARMAZENADOS
            for (int i = 0; i < heroData.Level; i++)
            {
                var tokenfeedback = Instantiate(tokenFeedbackPrefab, this.transform.position, Quaternion.identity);
                tokenfeedback.GetComponent<TokenFeedback>().SetTokenTarget(s);
            }
        }
        

        if (mawSpeechBalloon)
        {
            mawSpeechBalloon.GetComponent<TutorialMaw>().Hide();
        }

        // The entity comes from the hero object, which is still alive here, and each item's
        // EquipItem call receives it.
        var entity = heroData.GetComponent<EntityController>();
        foreach (ItemData item in heroData.Items)
        {
            if (item) item.EquipItem(entity, true);
        }

        AchievementManager.Instance.TriggerSellHeroToMaw();
        itemBag.ReceiveItems(heroData.Items);
        // Unity's Destroy is deferred to the end of the frame. The item list has already been
        // passed to the bag one step earlier.
        Destroy(heroData.gameObject);
        AudioMenuOpener.Play(Data.SoundType.ButtonDetermine);
        return cachedTokenList;
    }

    public bool DirectSellHero(ShopHero shopHero)
    {
        if (!shopHero) return false;

        HeroDataRework data = shopHero.HeroDataL;
        if (!data) return false;

        // Net cost is 3L minus L, which is 2L. A level 2 hero costs 4 gold to buy and feed at
        // once.
        int cost = HeroGoldCost(data) - HeroGoldOnSell(data);

        // Having exactly the net cost is enough. Falling short only plays the invalid sound and
        // leaves the hero in the shop.
        if (cost > ShopData.Instance.Gold)
        {
            AudioMenuOpener.Play(Data.SoundType.Invalid);
            return false;
        }

        ShopData.Instance.ChangeGold(-cost, false);

        ConsumeHero(data);

        shopHero.SetSold();
        Omnomnom();
        return true;
    }

    /// <summary>
    /// Frees the hero's particle box and removes the hero from the synergy manager before consuming
    /// it. The player gains gold equal to the hero's level, so level 3 pays 3.
    /// </summary>
    public void SellHero(PartyHero shopHero)
    {
        if (!shopHero) return;

        HeroDataRework data = shopHero.HeroDataL;
        if (!data) return;

        shopHero.particleBox.SetIfIsOccupied(false);
        shopHero.particleBox.SetIfCanReceiveItems(true);
        Synergies.SynergyManager.Instance.RemoveHero(data);
        ShopData.Instance.ChangeGold(HeroGoldOnSell(data), false);
        ConsumeHero(data);
        shopHero.SetSold();
        Omnomnom();
        Synergies.SynergyManager.Instance.UpdateSynergiesInDisplay();
    }

    /// <summary>
    /// Net cost is Cost minus the rounded-up half. An item with Cost 5 costs 5 - 3 = 2 gold to feed
    /// straight to the maw.
    /// </summary>
    public bool DirectSellItem(ShopItem shopItem)// compra e vende na hora. vende direto pro maw
    {
        ItemData data = shopItem.ItemDataL;
        if (!data) return false;

        int cost = data.Cost - ItemGoldOnSell(data);

        if (cost > ShopData.Instance.Gold)
        {
            AudioMenuOpener.Play(Data.SoundType.Invalid);
            return false;
        }

        ShopData.Instance.ChangeGold(-cost, false);
        shopItem.SetSold();

        // An optional OnSellBehaviour on the item runs before the item object is destroyed.
        if (data.TryGetComponent<OnSellBehaviour>(out OnSellBehaviour behaviour))
        {
            behaviour.Sell(data);
        }

        Destroy(data.gameObject);
        Omnomnom();
        return true;
    }

    public bool SellItem(PartyItem partyItem)
    {
        partyItem.particleBox?.SetIfCanReceiveItems(true);

        ItemData data = partyItem.ItemDataL;
        if (!data) return false;

        ShopData.Instance.ChangeGold(ItemGoldOnSell(data), false);
        partyItem.SetSold();

        if (data.TryGetComponent<OnSellBehaviour>(out OnSellBehaviour behaviour))
        {
            behaviour.Sell(data);
        }

        Destroy(data.gameObject);
        Omnomnom();
        return true;
    }

    public int HeroGoldOnSell(HeroDataRework data)
    {
        return data.Level;
    }

    public int HeroGoldCost(HeroDataRework data)
    {
        // With the refund from HeroGoldOnSell, a hero bought and sold at once costs two gold per
        // level.
        return 3 * data.Level;
    }

    public int ItemGoldOnSell(ItemData data)
    {
        // Half the cost, rounded up. Cost 5 gives 2.5, which rounds to 3. Cost 4 gives 2, and Cost
        // 0 gives 0.
        return Mathf.CeilToInt((float)data.Cost / 2);
    }

    

/////////// MAGIC DRAG AND MAGIC HOVERING

    public void OnDrop(PointerEventData eventData)
    {
        FilterDragInteraction(eventData.pointerDrag);       
    }

    /// <summary>
    /// Checks in a fixed order: ShopHero, then PartyHero, then ShopItem, then PartyItem. The first
    /// component found wins. That component's OnPointerUp is called with null before it is sold.
    /// Objects with none of these components are ignored.
    /// </summary>
    public void FilterDragInteraction(GameObject pointerDrag)
    {
        if(!pointerDrag) return;

            ShopHero shopHero = pointerDrag.GetComponent<ShopHero>();
            if (shopHero)
            {
                shopHero.OnPointerUp(null);
                DirectSellHero(shopHero);
                return;
            }
            PartyHero partyHero = pointerDrag.GetComponent<PartyHero>();
            if (partyHero)
            {
                partyHero.OnPointerUp(null);
                SellHero(partyHero);
                Synergies.SynergyManager.Instance.UpdateSynergiesInDisplay();
                return;
            }
            ShopItem shopItem = pointerDrag.GetComponent<ShopItem>();
            if (shopItem)
            {
                shopItem.OnPointerUp(null);
                DirectSellItem(shopItem);
                return;
            }
            PartyItem partyItem = pointerDrag.GetComponent<PartyItem>();
            if (partyItem)
            {
                partyItem.OnPointerUp(null);
                SellItem(partyItem);
                return;
            }
    }

     public void OnPointerEnter(PointerEventData eventData)
    {
        // With nothing dragged, hovering shows the general maw tooltip.
        if (!eventData.pointerDrag)
        {
            TooltipManager.Instance.SetUpUsingKey("mawtooltip");
            AudioMenuOpener.Play(Data.SoundType.WalkGround);
            return;
        }

        var partyHero = eventData.pointerDrag.GetComponent<PartyHero>();
        var shopHero = eventData.pointerDrag.GetComponent<ShopHero>();
        if (partyHero || shopHero)
        {
            // When the object has both components, the shop hero's data is used.
            HeroDataRework data = shopHero ? shopHero.HeroDataL : partyHero.HeroDataL;
            if (!data) return;

            // Shows the net buy-and-sell cost, 2 × level, in yellow. Only shop heroes display it.
            string cost = new ColoredText((HeroGoldCost(data) - HeroGoldOnSell(data)).ToString() + " " + LeanLocalization.GetTranslationText("gold"), Color.yellow);
            string headerTopSub = shopHero ? LeanLocalization.GetTranslationText("Costs") + " " + cost : LeanLocalization.GetTranslationText("Get rid of the hero!");
            string headerMidSub = LeanLocalization.GetTranslationText("You will get:");
            // Party heroes list their level in gold first. Shop heroes list only tokens, because
            // their gold is shown as a cost.
            string subText = shopHero ? "" : $"{HeroGoldOnSell(data)}x {new ColoredText(LeanLocalization.GetTranslationText("gold"), Color.yellow)}\n";

            List<SynergyData> synergies = shopHero ? shopHero.HeroDataL.HeroSynergies : partyHero.HeroDataL.HeroSynergies;
            string tokenWord = LeanLocalization.GetTranslationText("token");
            foreach (SynergyData s in synergies)
            {
                // One line per synergy. A level 2 hero with synergies A and B adds "2x A token"
                // and "2x B token".
                subText += $"{data.Level}x {new ColoredText(s.GetTranslatedName(), s.Color)} " + tokenWord + "\n";
            }
            

            AudioMenuOpener.Play(Data.SoundType.WalkGround);
            TooltipManager.Instance.SetUp(headerTopSub, headerMidSub, subText);
            return;
        }

        var pItem = eventData.pointerDrag.GetComponent<PartyItem>();
        if (pItem && pItem.ItemDataL)
        {
            string headerTopSub = LeanLocalization.GetTranslationText("Get rid of the item!");
            string headerMidSub = LeanLocalization.GetTranslationText("You will get:");
            string subText = shopHero ? "" : $"{ItemGoldOnSell(pItem.ItemDataL)}x {new ColoredText(LeanLocalization.GetTranslationText("gold"), Color.yellow)}\n";

            AudioMenuOpener.Play(Data.SoundType.WalkGround);
            TooltipManager.Instance.SetUp(headerTopSub, headerMidSub, subText);
            return;
        }

        // A shop item shows its net cost and a red "nothing" line with the invalid sound. Dropping
        // it still goes through DirectSellItem.
        var sItem = eventData.pointerDrag.GetComponent<ShopItem>();
        if (sItem)
        {
            string headerTopSub = LeanLocalization.GetTranslationText("Costs") + " " + new ColoredText(sItem.ItemDataL.Cost - ItemGoldOnSell(sItem.ItemDataL) + " " + LeanLocalization.GetTranslationText("gold"), Color.yellow);
            string subText =  new ColoredText(LeanLocalization.GetTranslationText("You will get NOTHING!"), Color.red);
            string headerBotSub = LeanLocalization.GetTranslationText("DragItemToMaw");

            AudioMenuOpener.Play(Data.SoundType.Invalid);
            TooltipManager.Instance.SetUp(headerTopSub, subText, headerBotSub, "");
            return;
        }

        // Fallback for any other dragged object: a red-crossed "Can't sell that" line.
        TooltipManager.Instance.SetUp("", "", 
            new ColoredText("X", Color.red) 
            + " " + LeanLocalization.GetTranslationText("Can't sell that") + 
            " " + new ColoredText("X", Color.red));
        AudioMenuOpener.Play(Data.SoundType.Invalid);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    /// <summary>
    /// The nomin flag keeps a second sale from restarting the animation while one is playing.
    /// BounceOnHover is switched off, and tweens on the transform are killed without completing so
    /// they do not fight the new scale. Each loop scales to 1.2 and then to 0.8 over 0.1 s apiece.
    /// Three loops last 0.6 s, and OnComplete turns the bounce and the flag back on.
    /// </summary>
    void Omnomnom()
    {
        if (nomin) return;
        AudioMenuOpener.Play(Data.SoundType.FlappySuccess);
        nomin = true;
        bounce.enabled = false;
        transform.DOKill(false);

        sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(1.2f, 0.1f)).Append(transform.DOScale(0.8f, 0.1f));
        sequence.SetLoops(3);
        sequence.OnComplete(() => { bounce.enabled = true; nomin = false; });
        sequence.Play();
    }

    private void OnDestroy()
    {
        // Killing without completing skips the OnComplete callback, which resets the bounce and
        // nomin.
        sequence.Kill(false);
    }

    /// <summary>
    /// Accepts the same four component types that FilterDragInteraction can sell.
    /// </summary>
    public bool HotkeyCanReceive(GameObject selectedObject)
    {
        if (selectedObject.GetComponent<PartyItem>()) return true;
        else if (selectedObject.GetComponent<ShopItem>()) return true;
        else if (selectedObject.GetComponent<PartyHero>()) return true;
        else if (selectedObject.GetComponent<ShopHero>()) return true;
        return false;
    }

    public void ShowTooltip()
    {
        TooltipManager.SetControllerPosition(this.transform.position);
        TooltipManager.Instance.SetUpUsingKey("mawtooltip");
    }

    public void HideTooltip()
    {
        TooltipManager.Instance.End();
    }

    /// <summary>
    /// Selecting the maw hides the tutorial speech balloon, as consuming a hero does.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        if(mawSpeechBalloon)
        {
            mawSpeechBalloon.GetComponent<TutorialMaw>().Hide();
        }
    }
}
