/*
 * Drives one selectable zone marker. After a frame it reads the zone's status from the
 * ZonesManager singleton and shows the lock, the crown or nothing to match. Selecting an unlocked
 * zone shows its arrow and hands this marker to the parent WorldManager, while a locked zone only
 * plays a sound.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ZoneBehaviour : MonoBehaviour
{
    [SerializeField]
    private GameObject lockSprite;
    [SerializeField]
    private GameObject selectionArrow;
    [SerializeField]
    private GameObject victoryCrown;

    [SerializeField]
    private bool forceOpen;
    
    public ZoneData Data;
    public bool ZoneIsRight;
    public ZoneStates ZoneState;
    private WorldManager manager;

    private void Awake()
    {
        manager = GetComponentInParent<WorldManager>();
    }

    private IEnumerator Start()
    {
        
        yield return null;
        // forceOpen shows a Locked zone as Unlocked on this marker only; the status held by
        // ZonesManager stays Locked.
        if (forceOpen && ZonesManager.Instance.GetZoneStatus(Data) == ZoneStates.Locked)
        {
            SetState(ZoneStates.Unlocked);
        }
        else
        {
            SetState(ZonesManager.Instance.GetZoneStatus(Data));
        }
    }

    public void SelectZone()
    {
        
        if (ZoneState == ZoneStates.Locked)
        {
            AudioMenuOpener.Play(global::Data.SoundType.Locked);
            return;
        }
        selectionArrow.SetActive(true);
        manager.SetActiveZone(this);
    }

    public void DeselectZone()
    {
        selectionArrow.SetActive(false);
    }

    /// <summary>
    /// Hides all three icons first, then shows at most one, so Unlocked ends with none visible and
    /// no old icon is left on after a change.
    /// </summary>
    private void SetState(ZoneStates state)
    {
        ZoneState = state;
        selectionArrow.SetActive(false);
        victoryCrown.SetActive(false);
        lockSprite.SetActive(false);

        switch(state)
        {
            case ZoneStates.Locked:
                lockSprite.SetActive(true);
                break;
            case ZoneStates.Beaten:
                victoryCrown.SetActive(true);
                break;
            case ZoneStates.Unlocked:
                break;
        }
    }
}
