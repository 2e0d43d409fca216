/*
 * Runs the shop screen: on Start it fills the hero and item sellers, restores or clears the lock,
 * resets the reroll cost for a fresh shop and saves. R rerolls and E toggles the lock. Reroll
 * checks gold and player settings, charges and raises the cost, then RerollDirect clears the shop
 * data, refills both sellers, unlocks silently and saves. On layer 0 (MapGlobalInfo.actualLayer),
 * rerolling, locking and unlocking do nothing.
 */
using UnityEngine;
using TMPro;
using BRAVETOR.Levels;

public class ShopSellerController : MonoBehaviour
{
    [SerializeField] private ShopSellerHeroes shopHeroes;

    [SerializeField] private ShopSellerItems shopItems;

    [SerializeField] private LockSwapper lockController;

    [SerializeField] private GameObject lockButton, unlockButton, rollButton;

    [SerializeField] private ShopSellerCost[] costs;

    [SerializeField] private TMP_Text rollCostText;

    public static ShopSellerController Instance;

    //Mono methods

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        MapProgress.Instance.Completed = false;
        //Shoot a new shop for the person
        shopHeroes.FirstShop();
        shopItems.FirstShop();

        //If the shop was saved with the lock:
        if (ShopData.Instance.ShopSave && ShopData.Instance.Locked)
        {
            Lock();
        }
        //Make sure the locked items are not held on.
        else
        {
            // Clear any lock state left from before.
            ShopData.Instance.SetLocked(false);
        }

        // Only a fresh, unsaved shop resets the price; a saved one keeps its raised cost.
        if (ShopData.Instance.CanRefreshShop && !ShopData.Instance.ShopSave)
        {
            ShopData.Instance.RerollCost = 1;
        }

        
        if(rollCostText)
        rollCostText.text = ShopData.Instance.RerollCost.ToString() + "¢";

        // Layer 0 is not saved here.
        if(MapGlobalInfo.actualLayer != 0) WickedSaveManager.Instance.SaveAll();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            Reroll();
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            if (!ShopData.Instance.Locked)
            {
                Lock();
            }
            else
            {
                Unlock(true);
            }
        }
    }

    //Methods for buttons
    [ContextMenu("Reroll")]
    public void Reroll()
    {
        // The checks run in order: layer, gold, then the RemoveRollButton setting; any one stops
        // the reroll without cost.
        if(MapGlobalInfo.actualLayer == 0) return;
        if (ShopData.Instance.Gold < ShopData.Instance.RerollCost)
        {
            return;
        }

        if (PlayerPrefs.GetInt("RemoveRollButton", 0) == 1)
        {
            return;
        }

        if (PlayerPrefs.GetInt("CreativeMode", 0) != 1)
        {
            // Example: cost 1 is paid, then UpdateRollCost makes it 2; the next reroll pays 2 and
            // makes it 3. In CreativeMode nothing is paid and the cost stays.
            ShopData.Instance.ChangeGold(-ShopData.Instance.RerollCost, false);
            UpdateRollCost();
        }

        RerollDirect();

        TooltipManager.Instance.End();
    }

    public void RerollDirect()
    {
        ShopData.Instance.ClearData(true);
        shopHeroes.Reroll();
        shopItems.Reroll();
        // A reroll always ends unlocked, silently.
        Unlock(false);

        if (rollButton) rollButton.GetComponent<BounceOnTrigger>().AnimateBounce();
        AudioMenuOpener.Play(Data.SoundType.Reroll);

        WickedSaveManager.Instance.SaveAll();
    }

    /// <summary>
    /// Same as RerollDirect with golden sellers; no gold is taken, the cost is unchanged and no
    /// reroll sound plays.
    /// </summary>
    public void GoldenRerollDirect()
    {
        ShopData.Instance.ClearData(true);
        shopHeroes.GoldenReroll();
        shopItems.GoldenReroll();
        Unlock(false);

        if (rollButton) rollButton.GetComponent<BounceOnTrigger>().AnimateBounce();
        WickedSaveManager.Instance.SaveAll();
    }

    private void UpdateRollCost()
    {
        // With RollAlwaysCosts1 set the cost never rises from its current value.
        if (PlayerPrefs.GetInt("RollAlwaysCosts1", 0) == 1)
        {
            return;
        }

        ShopData.Instance.RerollCost += 1;

        if(rollCostText) rollCostText.text = ShopData.Instance.RerollCost.ToString() + "¢";
    }

    public void Lock()
    {
        if(MapGlobalInfo.actualLayer == 0) return;
        lockController.SetLocked();
        lockButton?.GetComponent<BounceOnTrigger>().AnimateBounce();

        // The state is stored in ShopData and saved, so Start can restore it.
        ShopData.Instance.SetLocked(true);
        AudioMenuOpener.Play(Data.SoundType.Lock);
        WickedSaveManager.Instance.SaveAll();
    }

    public void Unlock(bool sound = true)
    {
        if(MapGlobalInfo.actualLayer == 0) return;
        lockController.SetUnlocked();
        if(sound) unlockButton?.GetComponent<BounceOnTrigger>().AnimateBounce();

        ShopData.Instance.SetLocked(false);
        if(sound) AudioMenuOpener.Play(Data.SoundType.Unlock);
        WickedSaveManager.Instance.SaveAll();
    }
}
