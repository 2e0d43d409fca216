/*
 * Runs the shop panel: on Start it fills the container with hero displays drawn at random from a
 * serialized pool. Buying places a display's hero in a slot, selling hands a slot's hero to the
 * token window, and swapping exchanges two slots. The lock toggle switches sprite and tooltips,
 * flags the rolled displays, and is re-applied after each purchase.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Heroes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using Debug = UnityEngine.Debug;

namespace UI
{
  public class ShopWindow : MonoBehaviour
  {
    [SerializeField] private TMP_Text goldText;
    [SerializeField] private HeroDisplay heroDisplayPrefab;
    /// <summary>
    /// Number of displays drawn per roll.
    /// </summary>
    [SerializeField] private int spawnAmount = 3;

    [SerializeField] private Transform container;
    [SerializeField] private SlotContainer[] heroSlots;

    [SerializeField] private UnityEngine.UI.Image lockRenderer;
    [SerializeField] private QuickTooltip[] lockTooltip;
    [SerializeField] private Sprite[] lockSprites;

    [SerializeField] private List<Hero> shopPool;

    [SerializeField] private TokenWindow tokenWindow;

    private readonly int sellValue = 1;
    
    public DraggerContainer Dragger;
    public ShopTooltip Tooltip;

    private bool lockedFlag;
    private List<HeroDisplay> rolledHeroes;

    private void Start() {
      Initialize();
    }

    public bool Buy(HeroDisplay display, SlotContainer container) {
      Hero hero = display.MyHero;

      if (!CanBuy(hero)) {
        return false;
      }

      // The slot is filled before the display is marked sold, and the lock is re-applied to the
      // displays afterwards.
      RefreshGoldUI();
      container.SetHero(hero);
      display.SetSold();
      UpdatePartyPositions();

      if (lockedFlag) {
        Lock();
      }

      return true;
    }

    public void Sell(SlotContainer slot) {
      RefreshGoldUI();
      // Tokens are scavenged from the slot's hero before Clear empties it.
      tokenWindow.ScavengeTokens(slot.HeroData);
      slot.Clear();
      UpdatePartyPositions();
    }

    public void Swap(SlotContainer slotA, SlotContainer slotB) {
      // slotA takes slotB's hero and slotB takes what slotA.Swap returns.
      HeroData swapData = slotA.Swap(slotB.HeroData);
      slotB.Swap(swapData);
      UpdatePartyPositions();
    }

    public bool DirectSell(HeroDisplay display) {
      int cost = display.MyHero.Cost;

      if (sellValue < 0) {
        return false;
      }
      
      return false;
    }

    public void RollShop() {
    }

    public void ToggleLock() {
      if (lockedFlag) {
        Unlock();
        AudioMenuOpener.Play(Data.SoundType.UnlockShop);
        return;
      }

      Lock();
      AudioMenuOpener.Play(Data.SoundType.LockShop);
    }

    private void Initialize() {
      LoadPool();
      LoadParty();
      RefreshGoldUI();
      GenerateShop(true);
    }

    private bool CanBuy(Hero hero) {
      return false;
    }

    private void LoadPool() {
    }

    private void Lock() {
      List<Hero> lockedHeroes = new List<Hero>();
      foreach (var hero in rolledHeroes) {
        if (hero.MyHero) {
          lockedHeroes.Add(hero.MyHero);
        }
      }

      // Needs at least two lock sprites and two tooltips: sprite 1 shows the locked state and
      // tooltip 1 replaces tooltip 0.
      lockRenderer.sprite = lockSprites[1];
      lockTooltip[0].enabled = false;
      lockTooltip[1].enabled = true;

      foreach (var display in rolledHeroes) {
        // Empty displays are not locked.
        if (display.MyHero) {
          display.LockSwitch(true);
        }
      }

      if (!lockedFlag) {
        lockedFlag = true;
      }
    }

    private void Unlock() {
    }

    private void LoadParty() {
    }

    private void GenerateShop(bool initialized = false) {
      foreach (Transform child in container)
      {
        // Destroy is deferred to the end of the frame, so old displays still sit in the container
        // while new ones are added.
        Destroy(child.gameObject);
      }

      rolledHeroes = new List<HeroDisplay>();

      for (int i = 0; i < spawnAmount; i++) {
        // Draws with replacement, so the same hero can appear more than once; the int Random.Range
        // excludes Count, picking 0..Count-1.
        Hero chosenData = shopPool[Random.Range(0, shopPool.Count)];
        HeroDisplay display = Instantiate(heroDisplayPrefab, container);
        display.Initialize(chosenData, this);
        rolledHeroes.Add(display);
      }
    }

    private void RefreshGoldUI() {
    }

    private void UpdatePartyPositions() {
    }
  }
}
