/*
 * A shop slot that shows a hero's cost, icon and name. Pressing the slot hands the hero to the
 * shop's dragger and dims the icon. Releasing the press or ending a drag restores the icon. Once
 * the hero is sold, MyHero is null, so the hero-specific handlers stop acting.
 */
using TMPro;
using UI;
using Data;
using Heroes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HeroDisplay : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler, IHeroHolder {
    [SerializeField] private TMP_Text costText;
    [SerializeField] private Image icon;
    [SerializeField] private GameObject lockerObject;
    [SerializeField] private TMP_Text nameText;
    public Hero MyHero;
    private ShopWindow shop;
    private Color startingColor;

    public Hero GetHero() {
        return MyHero;
    }

    /// <summary>
    /// Setting pointerDrag to null cancels the drag when the slot is empty.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData) {
        if (!MyHero) eventData.pointerDrag = null;
    }

    public void OnDrag(PointerEventData eventData) {
    }

    public void OnDrop(PointerEventData eventData) {
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (MyHero) DeFade();
    }

    /// <summary>
    /// Initialize must have been called first, because it sets the shop used here.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        if (!MyHero) return;
        shop.Dragger.SetUp(MyHero);
        TooltipManager.Instance.End();
        Fade();
    }

    public void OnPointerEnter(PointerEventData eventData) {
        if (MyHero && !eventData.dragging) {
            ShopTooltip.Instance.SetUp(MyHero);
            AudioMenuOpener.Play(SoundType.TooltipAppear);
        }
    }

    public void OnPointerExit(PointerEventData eventData) {
        TooltipManager.Instance.End();
    }

    /// <summary>
    /// The dragger is ended and the tooltip closed even when the slot is empty.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData) {
        TooltipManager.Instance.End();
        shop.Dragger.End();
        if (MyHero) DeFade();
    }

    /// <summary>
    /// Stores the prefab's colour so DeFade can restore it after a fade.
    /// </summary>
    private void Awake() {
        startingColor = icon.color;
    }

    /// <summary>
    /// A fully transparent colour hides the icon. The lock marker is also switched off.
    /// </summary>
    public void SetSold() {
        icon.color = new Color(0, 0, 0, 0);
        costText.text = "Sold!";
        nameText.text = "";
        MyHero = null;
        LockSwitch(false);
    }

    public void Initialize(Hero hero, ShopWindow shop) {
        this.shop = shop;
        // The sprite tag draws inline sprite 0 of the text's sprite asset after the cost.
        costText.text = $"{hero.Cost}<sprite=0>";
        icon.sprite = hero.Sprite;
        nameText.text = hero.Name;

        MyHero = hero;
    }

    public void LockSwitch(bool state) {
        lockerObject.SetActive(state);
    }

    private void Fade() {
        var a = startingColor;
        a.a = .5f;
        icon.color = a;
    }

    private void DeFade() {
        icon.color = startingColor;
    }
}
