/*
 * A drop zone for selling heroes. Dropping a SlotContainer sells it through the shop, while
 * dropping a HeroDisplay tries DirectSell and plays a failure sound when that returns false. On
 * hover it shows help text when nothing is dragged, a refusal when the dragged object has no
 * IHeroHolder, and otherwise the cost or gain with one token per hero synergy. Each successful
 * sale runs Omnomnom.
 */
using DG.Tweening;
using BRAVETOR.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;

public class SellPoint : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private UI.ShopWindow shop;
    private BounceOnHover bounce;
    private bool nomin;

    public void OnDrop(PointerEventData eventData)
    {
        SlotContainer toSell = eventData.pointerDrag.GetComponent<SlotContainer>();
        if (toSell)
        {
            shop.Sell(toSell);
            Omnomnom();
            return;
        }

        HeroDisplay display = eventData.pointerDrag.GetComponent<HeroDisplay>();
        if (display)
        {
            //Attempt to sell, returns success or failure
            if (shop.DirectSell(display))
            {
                Omnomnom();
                return;
            }
            AudioMenuOpener.Play(Data.SoundType.Assignment_Failed);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Unity's implicit bool conversion makes this true when nothing is being dragged.
        if (eventData.pointerDrag == false)
        {
            TooltipManager.Instance.SetUp("The Maw",
                "Drag heroes here to sell them.",
                "Selling a hero grants you 1 gold\nand the hero's synergies as tokens." +
                "\n\nYou can sell heroes directly from\nthe shop.",
                "Omnomnom!");
            return;
        }

        // Is the item draggable into the Maw?
        if (eventData.pointerDrag.GetComponent<IHeroHolder>() is not { } display)
        {
            //NEGATIVE
            TooltipManager.Instance.SetUp((string)new ColoredText("X", Color.red), "Can't sell that", "");
            AudioMenuOpener.Play(Data.SoundType.Assignment_Failed);
            return;
        }

        // For a HeroDisplay the tooltip shows a 2-gold cost and no gold line; other holders list
        // 1x gold. A hero with two synergies dragged from elsewhere therefore shows 1x gold and
        // two token lines.
        bool isFromHeroRow = display is HeroDisplay;
        Heroes.Hero hero = display.GetHero();

        //POSITIVE (Display)
        string upText = isFromHeroRow ? ($"Costs {new ColoredText("2 gold", Color.yellow)}") : "Get rid of the hero!";
        string midText = "You will get:";
        string downText = isFromHeroRow ? "" : $"1x {new ColoredText("gold", Color.yellow)}\n";
        foreach (SynergyData synergy in hero.HeroSynergies)
        {
            downText += $"1x {new ColoredText(synergy.Name, synergy.Color)} token\n";
        }

        AudioMenuOpener.Play(Data.SoundType.Hover_Item);
        TooltipManager.Instance.SetUp(upText, midText, downText);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    private void Awake()
    {
        bounce = GetComponent<BounceOnHover>();
    }

    private void Omnomnom()
    {
        AudioMenuOpener.Play(Data.SoundType.Omnomnom);
        // The Omnomnom sound plays on every sale, but while a sequence is running the sell sound
        // and the animation are skipped.
        if (nomin) return;
        AudioMenuOpener.Play(Data.SoundType.Sell_Hero);
        nomin = true;
        bounce.enabled = false;
        // DOKill stops earlier tweens, and the hover bounce stays off so it cannot fight the
        // scale. OnComplete turns it back on after three loops of 1.2 then 0.8 scale, 0.2 s per
        // loop.
        transform.DOKill();
        DG.Tweening.Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(1.2f, 0.1f)).Append(transform.DOScale(0.8f, 0.1f)).SetLoops(3).OnComplete(() =>
        {
            bounce.enabled = true;
            nomin = false;
        }).Play();
    }
}
