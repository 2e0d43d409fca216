/*
 * Adjusts a UI slider from directional input. Holding left or right steps the value until it
 * reaches an end or the input is released. The stepping runs as a coroutine on InputManager, which
 * is stopped on release and on Exit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class SliderInputState : PointerStateBase
{
    Slider slider;
    Coroutine incrementCoroutine;

    /// <summary>
    /// 0.025 every 0.1 seconds of real time: a full sweep from 0 to 1 takes 40 steps, about 4
    /// seconds, and is unaffected by time scale.
    /// </summary>
    float increment = 0.025f;
    float repeaterTimer = 0.1f;

    public SliderInputState(GameObject gameObject, Slider slider) : base(gameObject) =>
        this.slider = slider;

    public override void ReceiveInput(InputAction inputAction)
    {
        // El jugador mueve el slider
        if (inputAction == InputManager.PlayerControls.ShopActions.Directional)
        {
            var axis = inputAction.ReadValue<Vector2>();

            // El jugador suelta el slider
            if (axis.x == 0)
            {
                if (incrementCoroutine != null)
                    InputManager.Instance.StopCoroutine(incrementCoroutine);

                return;
            }

            // Incrementar/reducir el slider hasta que el jugador lo suelte
            incrementCoroutine = InputManager.Instance.StartCoroutine(IncrementCoroutine(axis.x > 0));
        }
    }

    public override void Exit()
    {
        if (incrementCoroutine != null)
            InputManager.Instance.StopCoroutine(incrementCoroutine);

        base.Exit();
    }

    IEnumerator IncrementCoroutine(bool positive)
    {
        // StartCoroutine runs this body up to the first yield before its handle is stored. Here,
        // incrementCoroutine still points to the previous run, which is stopped so that only one
        // stepper is active.
        if (incrementCoroutine != null)
            InputManager.Instance.StopCoroutine(incrementCoroutine);

        // Stops once the value equals 1 going up or 0 going down.
        while (slider.value != (positive ? 1 : 0))
        {
            slider.value += positive ? increment : -increment;
            yield return new WaitForSecondsRealtime(repeaterTimer);
        }
    }
}
