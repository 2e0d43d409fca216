/*
 * Scene singleton holding the kiss effect that LoverBuff plays; any later copy destroys its own
 * GameObject in Awake.
 */
using UnityEngine;

public class CupidUltManager : MonoBehaviour
{
    public static CupidUltManager Instance;

    public FXEffect KissFx;

    private void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }
}
