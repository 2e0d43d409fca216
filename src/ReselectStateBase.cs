/*
 * Pointer state that, on Action, reselects OverrideGameObject after SkippedFrames frames, using a
 * coroutine on InputManager. Every other action goes to the base tooltip handling, but Action
 * itself never reaches it.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class ReselectStateBase : PointerStateBase
{
    public GameObject OverrideGameObject;
    public int SkippedFrames = 1;

    public ReselectStateBase(GameObject gameObject) : base(gameObject) { }

    public override void ReceiveInput(InputAction inputAction)
    {
        if(inputAction == InputManager.PlayerControls.ShopActions.Action)
        {
            InputManager.Instance.StartCoroutine(WickedExtensions.Wait1Frame(()=> InputManager.SelectObject(OverrideGameObject),SkippedFrames));

        } else
        {
            base.ReceiveInput(inputAction);
        }
    }
}
