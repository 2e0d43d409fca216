/*
 * One party slot in the shop UI, holding a HeroData and reacting to pointer and drag events.
 * Dropping a shop hero on an empty slot asks the shop to buy it, dropping a matching synergy token
 * levels up or tops up the hero, and dropping another slot asks the shop to swap the two. While a
 * drag hovers, tooltips preview what a drop would do, and pressing or releasing fades the image
 * and drives the shop's shared dragger. Awake takes the dragger and tooltip from the shop, so it
 * must run before any pointer event.
 */
using System.Linq;
using Audio;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// Used during drags to find out whether the dragged object carries a hero.
/// </summary>
public interface IHeroHolder
{
    public Heroes.Hero GetHero();
}

public class SlotContainer : MonoBehaviour, IDropHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler,
    IBeginDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler, IHeroHolder
{
    [SerializeField] private Sprite defaultSprite;
    [SerializeField] private Image heroImage;
    [FormerlySerializedAs("LevelUpFX")][SerializeField] private GameObject levelUpFX;
    [SerializeField] private AudioClip levelUpSFX;
    [SerializeField] private ShopWindow shop;
    [SerializeField] private SlotLevel slotLevel;
    [SerializeField] private AudioClip tokenUpSFX;
    [FormerlySerializedAs("positionName")] public string PositionName;

    private DraggerContainer dragger;
    public HeroData HeroData = new();
    private Color startingColor;

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Clearing pointerDrag cancels the drag from an empty slot, so nothing from it can be
        // dropped elsewhere.
        if (!HeroData.IsValid()) eventData.pointerDrag = null;
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnDrop(PointerEventData eventData)
    {
        var heroDisplay = eventData.pointerDrag.GetComponent<HeroDisplay>();
        if (heroDisplay)
        {
            // Buy is only reached when this slot is empty; a filled slot or a failed purchase
            // plays the error sound.
            if (!HeroData.IsValid() && shop.Buy(heroDisplay, this))
            {
                // Audio
                AudioMenuOpener.Play(Data.SoundType.ShopBuy);
            }
            else
            {
                // Audio
                AudioMenuOpener.Play(Data.SoundType.Error);
            }
        }
        else
        {
            var tokenDisplay = eventData.pointerDrag.GetComponent<TokenDisplay>();
            // ValidateTokenType rejects empty slots, heroes at or above max level and tokens of a
            // synergy the hero lacks; a rejected token then falls through to the slot check.
            if (tokenDisplay && ValidateTokenType(tokenDisplay.Synergy))
            {
                AddTokens(tokenDisplay);
            }
            else
            {
                var otherSlot = eventData.pointerDrag.GetComponent<SlotContainer>();
                if (otherSlot)
                {
                    // The dragged slot is passed first and this slot second.
                    shop.Swap(otherSlot, this);
                    AudioMenuOpener.Play(Data.SoundType.ShopBuy);
                }
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public Heroes.Hero GetHero()
    {
        return HeroData.Hero;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Only a filled slot hands its hero to the dragger; the image fades either way until
        // OnPointerUp restores it.
        if (HeroData.IsValid()) dragger.SetUp(HeroData.Hero);
        TooltipManager.Instance.End();
        Fade();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!eventData.dragging)
        {
            if (HeroData.IsValid()) ShopTooltip.Instance.SetUp(HeroData);
            else TooltipManager.Instance.SetUp("", PositionName, "Buy shop heroes by dragging them here.\nSwap party heroes to this position\nby dragging them here.", "");

            // Audio
            AudioMenuOpener.Play(Data.SoundType.Hover);
        }
        else
        {
            // While dragging, the tooltip previews the result of dropping whatever is dragged
            // here.
            if (!eventData.pointerDrag) return;
            var draggedGo = eventData.pointerDrag.GetComponent<IHeroHolder>();
            if (draggedGo != null) // Hero
            {
                switch (draggedGo)
                {
                    case HeroDisplay display:
                    {
                        if (HeroData.IsValid())
                        {
                            TooltipManager.Instance.SetUp(new ColoredText("X", Color.red), "Position is occupied!", "Sell me or find another spot!", "");
                            AudioMenuOpener.Play(Data.SoundType.Error);
                        }
                        else
                        {
                            TooltipManager.Instance.SetUp("", $"This slot is empty", $"Buy hero for {new ColoredText($"{display.MyHero.Cost} gold", Color.yellow)}", "");
                            // Audio
                            AudioMenuOpener.Play(Data.SoundType.Hover);
                        }

                        break;
                    }
                    // The guard skips the slot being dragged, so hovering back over it shows no
                    // swap tooltip.
                    case SlotContainer container when container != this:
                        TooltipManager.Instance.SetUp("", $"Swap", PositionName + " <-> " + container.PositionName, "");
                        AudioMenuOpener.Play(Data.SoundType.Hover);
                        break;
                }
            }
            else
            {
                var tokenDisplay = eventData.pointerDrag.GetComponent<TokenDisplay>();
                if (!tokenDisplay) return;
                // Token previews appear only over a filled slot.
                if (HeroData.IsValid())
                {
                    var match = false;
                    foreach (var synergy in HeroData.Hero.HeroSynergies)
                    {
                        if (synergy != tokenDisplay.Synergy) continue;
                        match = true;
                        break;
                    }

                    if (match)
                    {
                        if (HeroData.Level == HeroData.MaxLevel)
                        {
                            TooltipManager.Instance.SetUp(new ColoredText("X", Color.red), "Already at max level!", "", "");
                            // Audio
                            AudioMenuOpener.Play(Data.SoundType.Error);
                        }
                        else
                        {
                            // Tokens still missing for the next level, e.g. 3 per level with 1
                            // held gives 2; the message says whether the dragged stack reaches it.
                            var tokensPerLevel = HeroData.TokensPerLevel - HeroData.Tokens;
                            var synergyName = new ColoredText(tokenDisplay.Synergy.Name, tokenDisplay.Synergy.Color);
                            if (tokenDisplay.Count >= tokensPerLevel)
                                TooltipManager.Instance.SetUp("",
                                    $"Consume {tokensPerLevel} {synergyName} token{(tokensPerLevel == 1 ? "" : "s")} to level up?",
                                    $"Level {HeroData.Level} -> Level {HeroData.Level + 1}", "");
                            else
                                TooltipManager.Instance.SetUp("",
                                    $"Consume {tokenDisplay.Count} {synergyName} token{(tokenDisplay.Count == 1 ? "" : "s")}?",
                                    $"You will need {tokensPerLevel - tokenDisplay.Count} more token{(tokensPerLevel - tokenDisplay.Count == 1 ? "" : "s")} to level up.",
                                    "");

                            // Audio
                            AudioMenuOpener.Play(Data.SoundType.Hover);
                        }
                    }
                    else
                    {
                        TooltipManager.Instance.SetUp(new ColoredText("X", Color.red),
                            $"This hero is not a {new ColoredText(tokenDisplay.Synergy.Name, tokenDisplay.Synergy.Color)}!",
                            "", "");
                        // Audio
                        AudioMenuOpener.Play(Data.SoundType.Error);
                    }
                }
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
        dragger.End();
        DeFade();
    }


    private void Awake()
    {
        startingColor = heroImage.color;
        // Every slot publishes the shop's tooltip as the shared instance and takes the shop's
        // dragger.
        ShopTooltip.Instance = shop.Tooltip;
        dragger = shop.Dragger;
    }

    public void SetHero(Heroes.Hero hero)
    {
        // Wraps a bare hero in new HeroData, then refreshes the image and level display and undoes
        // any fade.
        HeroData = new HeroData(hero);
        heroImage.sprite = hero.Sprite;
        slotLevel.SetUp(HeroData);
        DeFade();
    }

    public void SetHero(HeroData heroData)
    {
        HeroData = heroData;
        // Invalid data keeps the current sprite, and SlotLevel.SetUp also returns early for it.
        if (HeroData.IsValid()) heroImage.sprite = heroData.Hero.Sprite;
        slotLevel.SetUp(HeroData);
        DeFade();
    }

    public HeroData Swap(HeroData data)
    {
        // Copies the data first because Clear empties the existing HeroData object in place; the
        // caller gets the old hero, and invalid incoming data leaves this slot empty.
        var previous = new HeroData(HeroData);
        if (data.IsValid()) SetHero(data);
        else Clear();
        return previous;
    }

    public void Clear()
    {
        // Clears the current HeroData object itself, so any other reference to it sees it emptied
        // too.
        HeroData.Clear();
        slotLevel.ShutDown();
        heroImage.sprite = defaultSprite;
    }

    private void Fade()
    {
        var col = startingColor;
        // Half-transparent copy of the color captured in Awake, shown while the slot is pressed.
        col.a = 0.5f;
        heroImage.color = col;
    }

    private void DeFade()
    {
        heroImage.color = startingColor;
    }

    private bool ValidateTokenType(SynergyData synergy)
    {
        if (!HeroData.IsValid()) return false;
        if (HeroData.Level >= HeroData.MaxLevel) return false;
        return HeroData.Hero.HeroSynergies.Any(s => s == synergy);
    }

    private void AddTokens(TokenDisplay tokenDisplay)
    {
        var tokens = HeroData.Tokens;
        var remainingNeeded = HeroData.TokensPerLevel - tokens;
        // If the stack covers what is missing, the hero gains exactly one level and tokens reset
        // to zero. Example: 3 per level, 1 held, stack of 5 gives remainingNeeded 2, so level up.
        if (remainingNeeded <= tokenDisplay.Count)
        {
            HeroData.Tokens = 0;
            HeroData.Level++;
            // The level-up effect is parented to the slot and destroyed after two seconds.
            Destroy(Instantiate(levelUpFX, transform), 2f);
            SoundManager.Play(levelUpSFX, AudioVolumes.ShopVolume);
        }
        else
        {
            HeroData.Tokens += tokenDisplay.Count;
            SoundManager.Play(tokenUpSFX, AudioVolumes.ShopVolume);
        }

        // Both branches ask to remove remainingNeeded, computed before Tokens changed.
        tokenDisplay.RemoveTokens(remainingNeeded);
        slotLevel.SetUp(HeroData);
    }
}
