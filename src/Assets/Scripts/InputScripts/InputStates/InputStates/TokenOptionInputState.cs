/*
 * Handles a token once it has been picked for an option. Enter shows hotkey badges, turns off UI
 * navigation on the token so directional input chooses a hero instead of moving focus, and
 * replaces the shared cursor's hints. Exit undoes each step: it hides the hotkeys, unpicks the
 * token, restores navigation a frame later and puts back the saved hints. Cancel pops only this
 * state, while a hand-off to a shopkeeper, hero or shrine removes the chain through
 * RemoveRecursive.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class TokenOptionInputState : InputStateBase
{
    /// <summary>
    /// Shared with the state that created this one. When it is null, hint changes are skipped.
    /// </summary>
    public CursorController Cursor;

    ShopTokenDisplay shopTokenDisplay;
    List<(Sprite, string)> optionsOriginal = new List<(Sprite, string)>();

    Navigation navigationOriginal;

    public TokenOptionInputState(GameObject gameObject) : base(gameObject)
    {
        shopTokenDisplay = gameObject.GetComponent<ShopTokenDisplay>();
        
    }

    public override void Enter()
    {

        HotkeyManager.ShowHotkeyObjects(GameObject);
        shopTokenDisplay.FullPick(false);
        // Saved before being overwritten so Exit can restore it.
        navigationOriginal = shopTokenDisplay.Selectable.navigation;
        shopTokenDisplay.Selectable.navigation = new Navigation() { mode = Navigation.Mode.None };

        // Without a cursor, the hotkeys and the navigation lock still apply.
        if (!Cursor) return;
        
        // Kept so Exit can show the hints that were displayed before this state.
        optionsOriginal = Cursor.CurrentOptions;
        var options = new List<(Sprite, string)>()
        {
            (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Cancel), "InputCancel"),
            (InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Directional), "InputTokenHero"),
        };

        if (ShopkeeperController.Instance && ShopkeeperController.Instance.isActiveAndEnabled)
        {
            options.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.R1), "InputShopkeeper"));
        }

        if (ShrineController.IsShrineActive)
        {
            options.Add((InputManager.GetActionSprite(InputManager.PlayerControls.ShopActions.Sell), "InputMythic"));
        }

        Cursor.SetUp(options);
    }

    public override void Exit()
    {
        HotkeyManager.HideHotkeyObjects();
        // Unity's null check skips the cleanup for a destroyed display.
        if (shopTokenDisplay)
        {
            shopTokenDisplay.Unpick();
            // Navigation is restored a frame later, so the token stays unnavigable for the rest of
            // the frame in which the state exits.
            shopTokenDisplay.StartCoroutine(WickedExtensions.Wait1Frame(() =>
            {
                shopTokenDisplay.Selectable.navigation = navigationOriginal;
            }, 1));
        }
        if (Cursor)
        {
            Cursor.SetUp(optionsOriginal);
        }
    }
    public override void ReceiveInput(InputAction inputAction)
    {
        if (inputAction == InputManager.PlayerControls.ShopActions.Cancel)
        {
            InputManager.RemoveState(this);
        }
        else if(inputAction == InputManager.PlayerControls.ShopActions.R1 && ShopkeeperController.Instance && ShopkeeperController.Instance.isActiveAndEnabled)
        {
            if (ShopkeeperController.Instance.SendObjectToShopkeeper(GameObject))
            {
                RemoveRecursive();
                ShopTokenPanel.Instance.StartCoroutine(WickedExtensions.Wait1Frame(() =>
                {
                    InputManager.SelectObject(ShopTokenPanel.Instance.GetTopMost());
                }, 1));
            }
        }
        else if(inputAction == InputManager.PlayerControls.ShopActions.Directional)
        {
            var Position = inputAction.ReadValue<Vector2>();
            var heroes = HotkeyManager.GetHotkeysOfType<PartyHero>();
            // x is checked before y, so a diagonal such as (0.7, 0.7) picks index 3, and (0, -1)
            // picks index 2.
            int indexToSelect =
                Position.x > 0 ? 3
                : Position.x < 0 ? 1
                : Position.y > 0 ? 0
                : Position.y < 0 ? 2 :
                -1;
            var hero = heroes.Where(x => x.Index == indexToSelect).FirstOrDefault();
            // When there is no hero at that index, the hero has no data, or the hero refuses the
            // token, the state stays active.
            if (!hero || hero.HeroDataL == null || !hero.CanReceiveToken(shopTokenDisplay))
                return;
            hero.FilterDragInteraction(GameObject, false);
            RemoveRecursive();
            ShopTokenPanel.Instance.StartCoroutine(WickedExtensions.Wait1Frame(() =>
            {
                InputManager.SelectObject(ShopTokenPanel.Instance.GetTopMost());
            }, 1));
        }

        // A separate if, but no earlier branch matches Sell, so it acts as one more alternative.
        // Unmatched actions are ignored.
        if (inputAction == InputManager.PlayerControls.ShopActions.Sell
            && ShrineController.IsShrineActive
            && ShrineController.Instance
            && ShrineController.Instance.FilterDragInteraction(GameObject))
        {
            RemoveRecursive();
        }
    }
}
