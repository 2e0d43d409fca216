/*
 * Buys a random hero from HeroList's cells into PartySlot.
 */
using UnityEngine;

public class RandomHeroPicker : MonoBehaviour
{
    public ShopSellerHeroes HeroList;
    public PartyHero PartySlot;
    
    public void PickRandomHeroToParty()
    {
        PartySlot.BuyHero(HeroList.cells.Random());
    }
}
