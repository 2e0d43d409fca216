/*
 * Sets up the main menu's continue button. When CanContinueController reports a run to continue,
 * this button becomes the first selection. Otherwise the button is greyed out and disabled, and
 * the new-game button takes first selection instead. In both cases, keyboard or gamepad navigation
 * wraps between the chosen top button and finalButton. LoadCorrectZone restores the saved run into
 * several managers.
 */
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class ContinueDisabler : MonoBehaviour
{
    [SerializeField]
    private TMP_Text text;
    [SerializeField]
    private SimpleButtonSelector newGameButton;
    [SerializeField]
    private Button finalButton;
    private Button button;
    private BounceOnHover bounceHover;
    private SelectMenuButton selectMenu;
    /// <summary>
    /// Caches the sibling components that Start disables when there is nothing to continue.
    /// </summary>
    private void Awake()
    {
        button = GetComponent<Button>();
        bounceHover = GetComponent<BounceOnHover>();
        selectMenu = GetComponent<SelectMenuButton>();
    }
    public void LoadCorrectZone(){
        ZonesManager.Instance.ResetLoadedZone();
        InteractionNodeData.Instance.LoadNodesToPick();
        HeroDataManager.Instance.LoadRunHeroes();
        AchievementManager.Instance.LoadSavedAuxiliars();
        ItemManager.Instance.LoadPartyItems();
        DreekProgressController.SetInitialized(true);
    }


    /// <summary>
    /// Waits two frames before adding FirstSelect and rewiring navigation, so both happen after
    /// every Start of the scene's first frame.
    /// </summary>
    private System.Collections.IEnumerator Start(){
        if(CanContinueController.CanContinue){
            yield return null;
            yield return null;
            button.gameObject.AddComponent<FirstSelect>();
            ConnectEnds(button,finalButton);
            
        }else{
            button.interactable = false;
            bounceHover.Disable();
            selectMenu.Disable();
            Color color = text.color;
            // Halves every channel, then restores full alpha, so white (1,1,1,1) becomes
            // (0.5,0.5,0.5,1).
            color/=2f;
            color.a = 1;
            text.color = color;
            yield return null;
            yield return null;
            newGameButton.gameObject.AddComponent<FirstSelect>();
            ConnectEnds(newGameButton.GetComponent<Selectable>(),finalButton);
        }
    }
    
    /// <summary>
    /// Navigation is a struct, so each side is copied, edited and assigned back. Up from first goes
    /// to last, and Down from last goes to first. Unity uses these links only in Explicit
    /// navigation mode.
    /// </summary>
    private void ConnectEnds(Selectable first, Selectable last)
    {
        var navigation = first.navigation;
        navigation.selectOnUp = last;
        first.navigation = navigation;

        navigation = last.navigation;
        navigation.selectOnDown = first;
        last.navigation = navigation;
    }

}
