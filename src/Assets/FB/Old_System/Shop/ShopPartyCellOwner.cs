/*
 * Party-side cell owner: dragging a hero onto the seller cell removes it from the party and
 * synergies and moves its data to the seller cell; every other drag uses the base trade. Instance
 * is set in Start.
 */
using System.Collections.Generic;
using UnityEngine;


public class ShopPartyCellOwner : ShopBaseCellOwner
{
    [SerializeField] private ShopBaseCell seller;

    [SerializeField] private PartyHero[] partyHeroes;


    public GameObject ObjectToTrigger;

    public static ShopPartyCellOwner Instance;

    [SerializeField] public List<ShopHeroContainer> heroContainers = new List<ShopHeroContainer>();

    private void Start()
    {
        Instance = this;
    }

    public PartyHero[] GetPartyHeroes()
    {
        return partyHeroes;
    }

    public override void MakeTrade(ShopBaseCell myCell, ShopBaseCell targetCell)
    {
        if (targetCell == seller && myCell.ShopData != null)
        {

            // Matches by reference; -1 when the hero is not in the list.
            int indexOfHero = PartyData.Instance.HeroesRework.FindIndex(hero => hero == (HeroDataRework)myCell.ShopData);
            if (indexOfHero != -1)
            {
                // Nulls the slot instead of removing it, so other heroes keep their indices.
                PartyData.Instance.HeroesRework[indexOfHero] = null;
            }
            Synergies.SynergyManager.Instance.RemoveHero((HeroDataRework)myCell.ShopData);
            targetCell.SetData((HeroDataRework)myCell.ShopData);
            myCell.SetData(null);
        }
        else
        {
            base.MakeTrade(myCell, targetCell);
        }
    }

    public void SetObjectToWASDTrigger(GameObject _target)
    {
        ObjectToTrigger = _target;
    }
}
