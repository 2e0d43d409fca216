/*
 * Keeps one persistent input hub that owns the control bindings and sends shop actions to a stack
 * of input states, where only the last state added receives input. When the stack is empty, a shop
 * action instead reselects the most recently registered FirstSelect object. Selector components
 * push and pop states through AddState and RemoveState. Pointing with the mouse clears the whole
 * stack, and navigating brings back the remembered selected object. GetActionSprite maps actions
 * to fixed indices of a serialized sprite list, so that list must be filled before any state
 * builds its cursor hints.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class InputManager : MonoBehaviour
{
    private static List<FirstSelect> firstSelections = new List<FirstSelect>();
    /// <summary>
    /// Used as a stack: the last element is the active state. AddState appends, and RemoveState
    /// removes a state wherever it sits.
    /// </summary>
    private static List<InputStateBase> inputStates = new List<InputStateBase>();
    private static List<Sprite> controllerSprites = new List<Sprite>();
    /// <summary>
    /// The remembered selection, pushed back into the EventSystem when switching from mouse to
    /// navigation. Under LockSelected it is set instead of pushing a state.
    /// </summary>
    public static GameObject SelectedGameObject;
    public static bool LockSelected = false;
    /// <summary>
    /// While set, both AddState and RemoveState return immediately without touching the stack.
    /// </summary>
    private static bool innerLockSelected = false;
    public static bool IsMouseActive = false;
    public static PlayerControls PlayerControls;
    public static InputManager Instance;
    [SerializeField] List<Sprite> instanceControllerSprites = new List<Sprite>();

    private void Awake()
    {
        // A second instance destroys itself before reaching the assignments below, so the existing
        // bindings and the static sprite list stay as they are.
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        PlayerControls = new PlayerControls();
        PlayerControls.Enable();
        // The static field takes the serialized list so that the static GetActionSprite can reach
        // it.
        controllerSprites = instanceControllerSprites;
    }

    private void Start()
    {
        // Navigate switches to controller mode and Point switches to mouse mode. All eight
        // subscribed shop actions share one dispatcher.
        PlayerControls.UI.Navigate.performed += MouseDisabler;
        PlayerControls.UI.Point.performed += MouseEnabler;
        PlayerControls.UI.Pause.performed += Pause;
        PlayerControls.ShopActions.Action.performed += ShopAction;
        PlayerControls.ShopActions.Cancel.performed += ShopAction;
        PlayerControls.ShopActions.Bag.performed += ShopAction;
        PlayerControls.ShopActions.Sell.performed += ShopAction;
        PlayerControls.ShopActions.Shift.performed += ShopAction;
        PlayerControls.ShopActions.Directional.performed += ShopAction;
        PlayerControls.ShopActions.L1.performed += ShopAction;
        PlayerControls.ShopActions.R1.performed += ShopAction;
    }

    public void Pause(InputAction.CallbackContext callbackContext)
    {
        Pause();
    }

    public void Pause()
    {
        PauseMenu.Instance.Pause();
    }

    public void ShopAction(InputAction.CallbackContext callbackContext)
    {
        
        // With no states on the stack, the action is used only to put focus back on the latest
        // first selection, not to act on anything.
        if (inputStates.IsEmpty())
        {
            if (!firstSelections.IsEmpty())
                SelectObject(firstSelections[firstSelections.Count - 1].gameObject);
        }
        else
            inputStates[inputStates.Count - 1].ReceiveInput(callbackContext.action);
    }

    public static void AddState(InputStateBase inputState)
    {
        if (innerLockSelected)
            return;
        // A state with IsStrongEnter bypasses the lock and is pushed as usual.
        if (LockSelected && !inputState.IsStrongEnter)
        {
            SelectedGameObject = inputState.GameObject;
            return;
        }
        
        // Enter runs after the push, so the state is already on top during its own Enter.
        inputStates.Add(inputState);
        inputState.Enter();
    }

    public static void RemoveState(InputStateBase inputState)
    {
        if(innerLockSelected)
            return;
        // An unknown state is a no-op, so OnDeselect and OnDisable firing for the same state runs
        // Exit only once.
        if (!inputStates.Contains(inputState))
            return;
        inputState.Exit();
        inputStates.Remove(inputState);
    }

    public static void RemoveCurrentState()
    {
        if (inputStates.IsEmpty())
            return;
        inputStates[inputStates.Count - 1].RemoveRecursive();
    }

    /// <summary>
    /// Only a switch from mouse mode pushes the remembered object back into the EventSystem, so
    /// repeated navigation leaves the selection alone. With nothing remembered, it returns before
    /// hiding the cursor.
    /// </summary>
    private void MouseDisabler(InputAction.CallbackContext callbackContext)
    {
        var wasActive = IsMouseActive;
        IsMouseActive = false;
        if (!SelectedGameObject)
            return;
        Cursor.visible = false;

        if (wasActive)
        {
            EventSystem.current.SetSelectedGameObject(SelectedGameObject);
        }
    }

    /// <summary>
    /// The first pointer input after controller use clears every state, dismisses controller
    /// cursors and ends the tooltip. This only happens when a selected object is remembered.
    /// </summary>
    private void MouseEnabler(InputAction.CallbackContext callbackContext)
    {
        var wasActive = IsMouseActive;
        IsMouseActive = true;
        if (!SelectedGameObject)
            return;
        Cursor.visible = true;
        
        if (!wasActive)
        {

            ActivateMouse();
        }
    }

    private void ClearStates()
    {
        // States are popped from the end and each gets Exit, so a nested state exits before the
        // state under it. Unlike RemoveState, this ignores innerLockSelected.
        while (inputStates.Count > 0)
        {
            int index = inputStates.Count - 1;
            inputStates[index].Exit();
            inputStates.RemoveAt(index);
        }
    }

    public static void SelectObject(GameObject gameObject)
    {

        SelectedGameObject = gameObject;
        // SelectedGameObject is always updated, but the EventSystem call is skipped while a
        // selection is already in progress, because Unity refuses nested selection.
        if (!EventSystem.current.alreadySelecting)
            EventSystem.current.SetSelectedGameObject(gameObject);
    }

    private void ActivateMouse()
    {
        ClearStates();
        ControllerCursorSelector.DismissAll();
        TooltipManager.Instance.End();
    }

    public static void AddFirstSelection(FirstSelect newSelect)
    {
        firstSelections.Add(newSelect);
    }

    /// <summary>
    /// Expects the list to be non-empty. Focus moves only if the removed entry was the latest one.
    /// The loop then walks back from the end, dropping destroyed entries until a live one is
    /// selected. For example, with [A, B destroyed, C], removing C drops B and selects A.
    /// </summary>
    public static void RemoveFirstSelection(FirstSelect newSelect)
    {
        var wasLatest = firstSelections[firstSelections.Count - 1] == newSelect;
        firstSelections.Remove(newSelect);
        if (wasLatest && !firstSelections.IsEmpty())
        {
            do
            {
                var sel = firstSelections[firstSelections.Count - 1];
                if (sel)
                {
                    SelectObject(sel.gameObject);
                    break;
                }
                else
                    firstSelections.RemoveAt(firstSelections.Count - 1);
            } while (!firstSelections.IsEmpty());
        }
    }

    /// <summary>
    /// The indices do not follow declaration order: Shift uses 9 and Pause uses 10, so all eleven
    /// entries must exist. Any other action returns null.
    /// </summary>
    public static Sprite GetActionSprite(InputAction inputAction)
    {
        if (inputAction == PlayerControls.ShopActions.Action)
            return controllerSprites[0];
        if (inputAction == PlayerControls.ShopActions.Cancel)
            return controllerSprites[1];
        if (inputAction == PlayerControls.ShopActions.Bag)
            return controllerSprites[2];
        if (inputAction == PlayerControls.ShopActions.Sell)
            return controllerSprites[3];
        if (inputAction == PlayerControls.ShopActions.Shift)
            return controllerSprites[9];
        if (inputAction == PlayerControls.ShopActions.Directional)
            return controllerSprites[4];
        if (inputAction == PlayerControls.ShopActions.L1)
            return controllerSprites[5];
        if (inputAction == PlayerControls.ShopActions.L2)
            return controllerSprites[6];
        if (inputAction == PlayerControls.ShopActions.R1)
            return controllerSprites[7];
        if (inputAction == PlayerControls.ShopActions.R2)
            return controllerSprites[8];
        if (inputAction == PlayerControls.ShopActions.Pause)
            return controllerSprites[10];
        return null;
    }
}
