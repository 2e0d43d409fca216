/*
 * Single-instance bonus that, just before each combat ends, pays gold interest of a tenth of
 * current gold rounded down, capped at maxInterest, and records the amount in bonusGold.
 */
using UnityEngine;

public class ShadyBusinessBonus : MonoBehaviour
{
    [SerializeField] private Color shadyColor;
    [SerializeField] private int maxInterest = 3;
    [SerializeField] private float interestFactor = 0.1f;

    public int bonusGold;
    public static ShadyBusinessBonus Instance;

    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        // Moved to scene root, so destroying its former parent no longer destroys it.
        transform.SetParent(null);
    }

    private void OnEnable()
    {
        CombatSpawner.Instance.OnBeforeCombatEnd += CashIn;
    }

    private void OnDisable()
    {
        CombatSpawner.Instance.OnBeforeCombatEnd -= CashIn;
    }

    private void CashIn()
    {
        // With the defaults, 47 gold gives 4, which is then capped to 3.
        int gainedInterest = Mathf.FloorToInt(ShopData.Instance.Gold * interestFactor);
        gainedInterest = Mathf.Min(gainedInterest, maxInterest);
        ShopData.Instance.ChangeGold(gainedInterest, false);

        bonusGold = gainedInterest;
    }
}
