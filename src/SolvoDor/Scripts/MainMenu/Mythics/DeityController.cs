/*
 * Selectable deity: Toggle flips its overlay and reports Index and the new state to the
 * ShrineOverlay, but only while MythicData.CanSwap; SetState changes the overlay without
 * reporting.
 */
using UnityEngine;

public class DeityController : MonoBehaviour
{
    public int Index;
    [SerializeField]
    public GameObject selectedOverlay;
    [SerializeField]
    public ShrineOverlay shrineOverlay;
    private bool state;

    public void Toggle()
    {
        if (!MythicData.CanSwap)
            return;

        state = !state;
        selectedOverlay.SetActive(state);

        shrineOverlay.SelectDeity(Index, state);

    }
    public void SetState(bool _state)
    {
        state = _state;
        selectedOverlay.SetActive(state);
    }
}
