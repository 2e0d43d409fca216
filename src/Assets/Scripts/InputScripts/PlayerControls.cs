// The input class generated from the game's PlayerControls input-actions asset: three maps of actions.
// Bindings (keyboard and mouse first, then gamepad; none of these keys is one of the R, E, B, C and Space
// hotkeys the shop polls directly). TankLeft, TankRight and RotateController switch the combat movement to the
// controller scheme, so they are gamepad-only; the keyboard schemes turn with Arrows and the mouse buttons.
//
// | map         | action           | keyboard / mouse                 | gamepad                 |
// | ----------- | ---------------- | -------------------------------- | ----------------------- |
// | UI          | Navigate         | W A S D, arrow keys              | left stick, d-pad       |
// | UI          | Point            | mouse position                   |                         |
// | UI          | Pause            | Escape                           | Start                   |
// | ShopActions | Action           | Enter                            | A (south)               |
// | ShopActions | Cancel           | Backspace                        | B (east)                |
// | ShopActions | Bag              | Tab                              | X (west)                |
// | ShopActions | Sell             | X                                | Y (north)               |
// | ShopActions | Shift            | Left Shift, Right Shift          | Select                  |
// | ShopActions | Directional      | W A S D, arrow keys              | d-pad, left stick       |
// | ShopActions | L1               | Q                                | left shoulder           |
// | ShopActions | R1               | F                                | right shoulder          |
// | ShopActions | L2               | Z                                | left trigger            |
// | ShopActions | R2               | V                                | right trigger           |
// | ShopActions | Pause            | Escape                           | Start                   |
// | Combat      | Move             | W A S D                          | left stick              |
// | Combat      | RotateMouse      | mouse position                   |                         |
// | Combat      | RotateController |                                  | right stick             |
// | Combat      | TankLeft         |                                  | left shoulder           |
// | Combat      | TankRight        |                                  | right shoulder          |
// | Combat      | TankMouseLeft    | left mouse button                |                         |
// | Combat      | TankMouseRight   | right mouse button               |                         |
// | Combat      | Arrows           | arrow keys                       |                         |
using System;
using UnityEngine.InputSystem;

public partial class PlayerControls : IDisposable
{
    /// <summary>
    /// Builds every action in code as a standalone InputAction, not grouped into an InputActionMap;
    /// like any new InputAction each starts disabled, so callers must call Enable before reading
    /// values or getting callbacks.
    /// </summary>
    public PlayerControls()
    {
        // UI
        m_UI_Navigate = new InputAction("Navigate", InputActionType.PassThrough);
        // Navigate is PassThrough, so it skips the Input System's conflict resolution: every
        // change from WASD, the arrows, the stick or the d-pad is passed on at once, and the
        // latest change wins rather than the most actuated control.
        AddWASD(m_UI_Navigate);
        AddArrows(m_UI_Navigate);
        m_UI_Navigate.AddBinding("<Gamepad>/leftStick");
        m_UI_Navigate.AddBinding("<Gamepad>/dpad");
        // Point reports the pointer position in screen pixels; Combat's RotateMouse binds the same
        // control, so both change together.
        m_UI_Point = new InputAction("Point", InputActionType.PassThrough, binding: "<Mouse>/position");
        // Escape and Start are bound here and again in ShopActions.Pause; since Enable turns on
        // all three groups at once, one press fires both Pause actions.
        m_UI_Pause = new InputAction("Pause", InputActionType.Button, binding: "<Keyboard>/escape");
        m_UI_Pause.AddBinding("<Gamepad>/start");

        // ShopActions
        m_ShopActions_Action = new InputAction("Action", InputActionType.Button, binding: "<Keyboard>/enter");
        m_ShopActions_Action.AddBinding("<Gamepad>/buttonSouth");
        m_ShopActions_Cancel = new InputAction("Cancel", InputActionType.Button, binding: "<Keyboard>/backspace");
        m_ShopActions_Cancel.AddBinding("<Gamepad>/buttonEast");
        m_ShopActions_Bag = new InputAction("Bag", InputActionType.Button, binding: "<Keyboard>/tab");
        m_ShopActions_Bag.AddBinding("<Gamepad>/buttonWest");
        m_ShopActions_Sell = new InputAction("Sell", InputActionType.Button, binding: "<Keyboard>/x");
        m_ShopActions_Sell.AddBinding("<Gamepad>/buttonNorth");
        m_ShopActions_Shift = new InputAction("Shift", InputActionType.Button, binding: "<Keyboard>/leftShift");
        m_ShopActions_Shift.AddBinding("<Keyboard>/rightShift");
        m_ShopActions_Shift.AddBinding("<Gamepad>/select");
        // Directional repeats Navigate's bindings in its own group, in a different order (d-pad
        // before stick), which changes binding indices but not the values read.
        m_ShopActions_Directional = new InputAction("Directional", InputActionType.PassThrough);
        AddWASD(m_ShopActions_Directional);
        AddArrows(m_ShopActions_Directional);
        m_ShopActions_Directional.AddBinding("<Gamepad>/dpad");
        m_ShopActions_Directional.AddBinding("<Gamepad>/leftStick");
        m_ShopActions_L1 = new InputAction("L1", InputActionType.Button, binding: "<Keyboard>/q");
        m_ShopActions_L1.AddBinding("<Gamepad>/leftShoulder");
        m_ShopActions_R1 = new InputAction("R1", InputActionType.Button, binding: "<Keyboard>/f");
        m_ShopActions_R1.AddBinding("<Gamepad>/rightShoulder");
        m_ShopActions_L2 = new InputAction("L2", InputActionType.Button, binding: "<Keyboard>/z");
        m_ShopActions_L2.AddBinding("<Gamepad>/leftTrigger");
        m_ShopActions_R2 = new InputAction("R2", InputActionType.Button, binding: "<Keyboard>/v");
        m_ShopActions_R2.AddBinding("<Gamepad>/rightTrigger");
        m_ShopActions_Pause = new InputAction("Pause", InputActionType.Button, binding: "<Keyboard>/escape");
        m_ShopActions_Pause.AddBinding("<Gamepad>/start");

        // Combat
        m_Combat_Move = new InputAction("Move", InputActionType.Value);
        // Move is a Value action, so unlike the pass-through actions it resolves conflicts by
        // following the most actuated control; the 2DVector composite normalizes keys by default,
        // so W and D together read about (0.71, 0.71), and W with S cancels to 0 on y.
        AddWASD(m_Combat_Move);
        m_Combat_Move.AddBinding("<Gamepad>/leftStick");
        // RotateMouse reads a screen position in pixels while RotateController reads a stick
        // vector with each axis from -1 to 1, so the two need different handling to give an aim.
        m_Combat_RotateMouse = new InputAction("RotateMouse", InputActionType.Value, binding: "<Mouse>/position");
        m_Combat_RotateController = new InputAction("RotateController", InputActionType.Value, binding: "<Gamepad>/rightStick");
        // TankLeft and TankRight read the shoulders, which ShopActions L1 and R1 also bind; both
        // fire when both groups are enabled.
        m_Combat_TankLeft = new InputAction("TankLeft", InputActionType.Button, binding: "<Gamepad>/leftShoulder");
        m_Combat_TankRight = new InputAction("TankRight", InputActionType.Button, binding: "<Gamepad>/rightShoulder");
        m_Combat_TankMouseLeft = new InputAction("TankMouseLeft", InputActionType.Button, binding: "<Mouse>/leftButton");
        m_Combat_TankMouseRight = new InputAction("TankMouseRight", InputActionType.Button, binding: "<Mouse>/rightButton");
        // Arrows is a Value action fed only by the arrow keys; those keys also drive UI.Navigate
        // and ShopActions.Directional, so with every group enabled one arrow press reaches all
        // three.
        m_Combat_Arrows = new InputAction("Arrows", InputActionType.Value);
        AddArrows(m_Combat_Arrows);
    }

    /// <summary>
    /// Adds one new 2DVector composite per call, with parts named Up, Down, Left and Right as that
    /// composite expects; calling it twice on an action adds a second, duplicate composite.
    /// </summary>
    private static void AddWASD(InputAction action)
    {
        action.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/w")
            .With("Down", "<Keyboard>/s")
            .With("Left", "<Keyboard>/a")
            .With("Right", "<Keyboard>/d");
    }

    /// <summary>
    /// Same shape as AddWASD on the arrow keys; an action given both composites, like Navigate,
    /// reads each composite as its own binding.
    /// </summary>
    private static void AddArrows(InputAction action)
    {
        action.AddCompositeBinding("2DVector")
            .With("Up", "<Keyboard>/upArrow")
            .With("Down", "<Keyboard>/downArrow")
            .With("Left", "<Keyboard>/leftArrow")
            .With("Right", "<Keyboard>/rightArrow");
    }

    /// <summary>
    /// Builds a new array of all 22 actions on every access; Enable and Disable walk it, so an
    /// action field left out of this list is never enabled or disabled by them.
    /// </summary>
    private InputAction[] AllActions => new[]
    {
        m_UI_Navigate, m_UI_Point, m_UI_Pause,
        m_ShopActions_Action, m_ShopActions_Cancel, m_ShopActions_Bag, m_ShopActions_Sell, m_ShopActions_Shift,
        m_ShopActions_Directional, m_ShopActions_L1, m_ShopActions_R1, m_ShopActions_L2, m_ShopActions_R2, m_ShopActions_Pause,
        m_Combat_Move, m_Combat_RotateMouse, m_Combat_RotateController, m_Combat_TankLeft, m_Combat_TankRight,
        m_Combat_TankMouseLeft, m_Combat_TankMouseRight, m_Combat_Arrows
    };

    /// <summary>
    /// Dispose only calls Disable, so the same object can be enabled again afterward.
    /// </summary>
    public void Dispose()
    {
        Disable();
    }

    /// <summary>
    /// Turns on every action of all three groups at once, so UI and ShopActions input stays live
    /// during combat unless single actions are disabled through the group structs.
    /// </summary>
    public void Enable()
    {
        foreach (InputAction action in AllActions)
            action.Enable();
    }

    /// <summary>
    /// Disables every action in the same list; an action that is mid-press has its interaction
    /// canceled.
    /// </summary>
    public void Disable()
    {
        foreach (InputAction action in AllActions)
            action.Disable();
    }

    // UI
    private readonly InputAction m_UI_Navigate;
    /// <summary>
    /// Readonly, so each action is assigned once in the constructor and the same instance lives as
    /// long as this object.
    /// </summary>
    private readonly InputAction m_UI_Point;
    private readonly InputAction m_UI_Pause;
    /// <summary>
    /// A small view over this object holding only the wrapper reference; every copy reaches the
    /// same shared InputAction instances, so enabling one through any copy affects all.
    /// </summary>
    public struct UIActions
    {
        private @PlayerControls m_Wrapper;
        public UIActions(@PlayerControls wrapper) { m_Wrapper = wrapper; }
        public InputAction @Navigate => m_Wrapper.m_UI_Navigate;
        public InputAction @Point => m_Wrapper.m_UI_Point;
        public InputAction @Pause => m_Wrapper.m_UI_Pause;
    }
    /// <summary>
    /// Returns a new UIActions struct on each access; being a struct it costs no heap allocation,
    /// and caching it is fine because it holds no state of its own.
    /// </summary>
    public UIActions @UI => new UIActions(this);

    // ShopActions
    private readonly InputAction m_ShopActions_Action;
    private readonly InputAction m_ShopActions_Cancel;
    private readonly InputAction m_ShopActions_Bag;
    private readonly InputAction m_ShopActions_Sell;
    private readonly InputAction m_ShopActions_Shift;
    private readonly InputAction m_ShopActions_Directional;
    private readonly InputAction m_ShopActions_L1;
    private readonly InputAction m_ShopActions_R1;
    private readonly InputAction m_ShopActions_L2;
    private readonly InputAction m_ShopActions_R2;
    private readonly InputAction m_ShopActions_Pause;
    /// <summary>
    /// Same view pattern as UIActions for the eleven shop actions; its Pause is a different
    /// InputAction from UI.Pause on the same keys, so subscribing to one does not catch the other's
    /// callbacks.
    /// </summary>
    public struct ShopActionsActions
    {
        private @PlayerControls m_Wrapper;
        public ShopActionsActions(@PlayerControls wrapper) { m_Wrapper = wrapper; }
        public InputAction @Action => m_Wrapper.m_ShopActions_Action;
        public InputAction @Cancel => m_Wrapper.m_ShopActions_Cancel;
        public InputAction @Bag => m_Wrapper.m_ShopActions_Bag;
        public InputAction @Sell => m_Wrapper.m_ShopActions_Sell;
        public InputAction @Shift => m_Wrapper.m_ShopActions_Shift;
        public InputAction @Directional => m_Wrapper.m_ShopActions_Directional;
        public InputAction @L1 => m_Wrapper.m_ShopActions_L1;
        public InputAction @R1 => m_Wrapper.m_ShopActions_R1;
        public InputAction @L2 => m_Wrapper.m_ShopActions_L2;
        public InputAction @R2 => m_Wrapper.m_ShopActions_R2;
        public InputAction @Pause => m_Wrapper.m_ShopActions_Pause;
    }
    public ShopActionsActions @ShopActions => new ShopActionsActions(this);

    // Combat
    private readonly InputAction m_Combat_Move;
    private readonly InputAction m_Combat_RotateMouse;
    private readonly InputAction m_Combat_RotateController;
    private readonly InputAction m_Combat_TankLeft;
    private readonly InputAction m_Combat_TankRight;
    private readonly InputAction m_Combat_TankMouseLeft;
    private readonly InputAction m_Combat_TankMouseRight;
    private readonly InputAction m_Combat_Arrows;
    /// <summary>
    /// View over the eight combat actions; Move and RotateController are Value actions, so read
    /// them with ReadValue&lt;Vector2&gt;() each frame or on performed, which fires on every
    /// change.
    /// </summary>
    public struct CombatActions
    {
        private @PlayerControls m_Wrapper;
        public CombatActions(@PlayerControls wrapper) { m_Wrapper = wrapper; }
        public InputAction @Move => m_Wrapper.m_Combat_Move;
        public InputAction @RotateMouse => m_Wrapper.m_Combat_RotateMouse;
        public InputAction @RotateController => m_Wrapper.m_Combat_RotateController;
        public InputAction @TankLeft => m_Wrapper.m_Combat_TankLeft;
        public InputAction @TankRight => m_Wrapper.m_Combat_TankRight;
        public InputAction @TankMouseLeft => m_Wrapper.m_Combat_TankMouseLeft;
        public InputAction @TankMouseRight => m_Wrapper.m_Combat_TankMouseRight;
        public InputAction @Arrows => m_Wrapper.m_Combat_Arrows;
    }
    /// <summary>
    /// Created per access like the others; all three views share this object's actions, so
    /// disposing this object disables what every view returns.
    /// </summary>
    public CombatActions @Combat => new CombatActions(this);
}
