/*
 * Keeps one TokenDisplay per synergy under the container. Scavenging a hero adds one token per
 * entry in its synergies, either raising an existing display's count or instantiating a new
 * display wired to this window.
 */
using System.Collections.Generic;
using Heroes;
using UnityEngine;

public class TokenWindow : MonoBehaviour
{
    [SerializeField] private Transform container;
    [SerializeField] private TokenDisplay tokenDisplayPrefab;
    private readonly List<TokenDisplay> tokenDisplays = new();
    public DraggerContainer Dragger;
    public ShopTooltip Tooltip;


    private void Start()
    {
    }

    public void ScavengeTokens(Hero hero)
    {
        foreach (var synergy in hero.HeroSynergies) AddToken(synergy);
    }

    public void ScavengeTokens(HeroData heroData)
    {
        ScavengeTokens(heroData.Hero);
    }

    /// <summary>
    /// Called by a display whose count drops to zero, just before it destroys itself.
    /// </summary>
    public void RemoveDisplay(TokenDisplay display)
    {
        tokenDisplays.Remove(display);
    }

    private void AddToken(SynergyData synergy, int amount = 1)
    {
        var display = tokenDisplays.Find(a => a.Synergy == synergy);
        // Unity's bool conversion is false for a missing display, so a new one is created.
        if (display)
        {
            display.AddTokens(amount);
            return;
        }

        CreateDisplay(synergy, amount);
        UpdateTokenBag();
    }

    private void CreateDisplay(SynergyData synergy, int amount = 1)
    {
        var display = Instantiate(tokenDisplayPrefab, container);

        display.SetUp(synergy, this, amount);
        display.CountChange += UpdateTokenBag;

        tokenDisplays.Add(display);
    }

    private void UpdateTokenBag()
    {
        List<(SynergyData, int)> tokens = new();
        foreach (var display in tokenDisplays) tokens.Add((display.Synergy, display.Count));
    }
}
