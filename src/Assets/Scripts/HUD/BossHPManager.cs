/*
 * Singleton that hands out either the main boss bar or the next mini bar, in serialized order.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossHPManager : MonoBehaviour
{
    [SerializeField]
    private List<BossHPAux> miniBars = new List<BossHPAux>();

    [SerializeField]
    private BossHPAux mainBar;

    private int miniBarIndex = -1;
    public static BossHPManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public BossHPAux RequestBar(bool isMini = false)
    {
        if (isMini)
        {
            // The index starts at -1, so the first mini request gets element 0. Bars are never
            // handed back, and asking for more than the list holds throws.
            miniBarIndex++;
            return miniBars[miniBarIndex];
        }
        return mainBar;
    }
}
