/*
 * Turns the player's combat input into calls on the MovementController every frame. Awake builds
 * and enables the input actions, and OnEnable subscribes handlers to them. Those handlers, plus
 * InputTypeManager changes, pick an integer moveType. Update then switches on moveType to choose
 * how the Move, Arrows, RotateController, RotateMouse and tank actions become movement and
 * rotation. SetMoveType also switches which of the two serialized objects is visible.
 * OnPlayerMoveInput fires on frames with actual movement input.
 */
using System;
using BRAVETOR.Utilities;
using UnityEngine;
using UnityEngine.InputSystem;
using Utility;
using Object = UnityEngine.Object;

public class PlayerInputMovement : MonoBehaviour
{
    /// <summary>
    /// Raised by Move only when the combined input vector is nonzero, and by MoveForward and
    /// MoveBackward on every call.
    /// </summary>
    public static Action OnPlayerMoveInput;
    
    [SerializeField] private GameObject bolinhas;
    [SerializeField] private GameObject setinha;
    
    /// <summary>
    /// -1 is the value used for controller input. Other values come from
    /// InputTypeManager.Instance.inputType. Because SetMoveType ignores a repeat of the current
    /// value, a first call with -1 leaves both indicator objects in their scene state.
    /// </summary>
    private int moveType = -1;
    
    private MovementController movementController;
    private PlayerControls.CombatActions combatActions;
    private PlayerControls playerInput;

    private void Awake()
    {
        movementController = gameObject.GetComponentPlugged<MovementController>();
        // The actions are created and enabled here rather than in OnEnable, so combatActions
        // already exists when OnEnable subscribes. They are disabled only in OnDestroy.
        playerInput = new PlayerControls();
        playerInput.Enable();
        combatActions = playerInput.Combat;
    }

    private void OnEnable()
    {
        InputTypeManager.OnInputTypeChange += SetMoveType;

        // FirstMove removes itself after the first Move event, so it runs once per component
        // lifetime.
        combatActions.Move.performed += FirstMove;
        combatActions.RotateMouse.performed += SetMouse;
        combatActions.TankMouseLeft.performed += SetMouse;
        combatActions.TankMouseRight.performed += SetMouse;

        combatActions.RotateController.performed += SetController;
        combatActions.TankLeft.performed += SetController;
        combatActions.TankRight.performed += SetController;
    }

    private void OnDisable()
    {
        InputTypeManager.OnInputTypeChange -= SetMoveType;
        
        combatActions.RotateMouse.performed -= SetMouse;
        combatActions.TankMouseLeft.performed -= SetMouse;
        combatActions.TankMouseRight.performed -= SetMouse;

        combatActions.RotateController.performed -= SetController;
        combatActions.TankLeft.performed -= SetController;
        combatActions.TankRight.performed -= SetController;
    }

    private void FirstMove(InputAction.CallbackContext a)
    {
        // The tutorial object is optional; the null-conditional skips the call when none exists in
        // the scene.
        FindObjectOfType<TutorialInput>()?.Hide();
        combatActions.Move.performed -= FirstMove;
    }

    /// <summary>
    /// Any mouse-driven action switches to whatever input type InputTypeManager currently reports.
    /// </summary>
    private void SetMouse(InputAction.CallbackContext a)
    {
        SetMoveType(InputTypeManager.Instance.inputType);
    }

    private void SetController(InputAction.CallbackContext a)
    {
        // Any controller action forces the controller mode, -1.
        SetMoveType(-1);
    }

    private void Start()
    {
        // Chooses the starting mode before the first action fires. The mouse state picks between
        // the manager's type and -1.
        SetMoveType(InputManager.IsMouseActive ? InputTypeManager.Instance.inputType : -1);
    }

    private void OnDestroy()
    {
        playerInput.Disable();
    }

    private void Update()
    {
        // While paused no movement or rotation is sent at all, not even a zero move.
        if (HelperExtras.GameIsPaused)
            return;
        
        switch (moveType)
        {
            // Covers every value without its own case, including 0. Arrow input is added to Move
            // input, and the body turns toward the mouse.
            default:
                Move(true);
                MouseRotate();
                break;
            
            // Stick rotation is applied first, then a held tank button. If both tank buttons are
            // held, left wins.
            case -1:
                Move();
                RotateController();

                if (combatActions.TankLeft.IsPressed())
                    TankRotateLeft();
                
                else if (combatActions.TankRight.IsPressed())
                    TankRotateRight();

                break;
            
            // Arrows rotate instead of moving, while the mouse tank buttons turn by a fixed
            // quarter turn.
            case 1:
                Move();
                RotateArrows();
                
                if (combatActions.TankMouseLeft.IsPressed())
                    TankRotateLeft();
                
                else if (combatActions.TankMouseRight.IsPressed())
                    TankRotateRight();

                break;
            
            // Arrows drive tank controls. Y above zero moves along the facing, below zero moves
            // against it, and zero falls back to plain Move input. X or a mouse tank button turns,
            // with left checked first.
            case 2:
                Vector2 vector2Rotate = combatActions.Arrows.ReadValue<Vector2>();
                if (vector2Rotate.y > 0)
                    MoveForward();
                else if (vector2Rotate.y < 0)
                    MoveBackward();
                else
                    Move();
                
                if (vector2Rotate.x < 0 || combatActions.TankMouseLeft.IsPressed())
                    TankRotateLeft();
                
                else if (vector2Rotate.x > 0 || combatActions.TankMouseRight.IsPressed())
                    TankRotateRight();

                break;
            
            case 3:
                // The body faces the mouse, and the mouse tank buttons drive forward or backward.
                MoveAndLook();
                break;
        }
    }

    /// <summary>
    /// Modes 0 and 3 show setinha and hide bolinhas; every other mode shows bolinhas and hides
    /// setinha.
    /// </summary>
    private void SetMoveType(int type)
    {
        if (moveType == type)
            return;

        moveType = type;
        switch (moveType)
        {
            case 0:
            case 3:
                bolinhas.SetActive(false);
                setinha.SetActive(true);
                break;
            default:
                bolinhas.SetActive(true);
                setinha.SetActive(false);
                break;
        }
    }

    private void Move(bool allowArrows = false)
    {
        // With allowArrows the two vectors are summed without normalizing. For example, Move (1,0)
        // plus Arrows (1,0) sends (2,0) to the controller.
        Vector2 moveVector = combatActions.Move.ReadValue<Vector2>();
        
        if (allowArrows)
        {
            moveVector += combatActions.Arrows.ReadValue<Vector2>();
        }
        
        // Zero input is still passed on, so the controller receives the stop. Only the event is
        // skipped.
        movementController.Move(moveVector);

        if (moveVector == Vector2.zero)
            return;
        
        OnPlayerMoveInput?.Invoke();
    }

    private void RotateController()
    {
        var rotateVector = combatActions.RotateController.ReadValue<Vector2>();
        
        movementController.Rotate(rotateVector);
    }

    private void RotateArrows()
    {
        var rotateVector = combatActions.Arrows.ReadValue<Vector2>();
        
        movementController.Rotate(rotateVector);
    }

    private void TankRotateLeft()
    {
        // The target angle is the root's current z rotation plus 90. For example, z 30 asks for
        // 120. It is recomputed every frame the button is held.
        movementController.RotateAngle(transform.root.eulerAngles.z + 90);
    }

    private void TankRotateRight()
    {
        movementController.RotateAngle(transform.root.eulerAngles.z - 90);
    }

    private void MoveForward()
    {
        // The root's right axis is used as its facing, so forward and backward are always unit
        // vectors along it.
        movementController.Move(transform.root.right);
        OnPlayerMoveInput?.Invoke();
    }

    private void MoveBackward()
    {
        movementController.Move(-transform.root.right);
        OnPlayerMoveInput?.Invoke();
    }
    
    private void MoveAndLook()
    {
        Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint(combatActions.RotateMouse.ReadValue<Vector2>());
        // The depth is flattened so the direction to the cursor stays in the 2D plane.
        mouseWorldPosition.z = 0;
        
        var directionVector = Extensions.DirectionTo(movementController.transform.position, mouseWorldPosition);
        
        movementController.Rotate(directionVector);

        if (combatActions.TankMouseLeft.IsPressed())
            MoveForward();
        
        else if (combatActions.TankMouseRight.IsPressed())
            MoveBackward();
    }

    /// <summary>
    /// Same cursor-facing step as the start of MoveAndLook, without the button-driven movement.
    /// </summary>
    private void MouseRotate()
    {
        Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint(combatActions.RotateMouse.ReadValue<Vector2>());
        mouseWorldPosition.z = 0;
        
        var directionVector = Extensions.DirectionTo(movementController.transform.position, mouseWorldPosition);
        
        movementController.Rotate(directionVector);
    }
}
