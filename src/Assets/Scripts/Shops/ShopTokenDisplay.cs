/*
 * Shows one synergy token stack as a selectable tile with sprite, color and count. It lets the
 * player pick the stack up with the mouse. Pressing on the tile either sends it to the shopkeeper
 * while C is held, or picks it up through FullPick. Picking registers the tile with the hotkey
 * manager, the WASD trigger and ParticleBoxManager.TargetToken, starts the drag ghost and fades
 * the image. Releasing the pointer calls Unpick, which reverses each of those steps. Selecting and
 * deselecting push and pop the tile's own input state on InputManager.
 */
using FM.FloatingText;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopTokenDisplay : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler, ITooltipHaver
{
    [SerializeField] TMP_Text quantityText;
    [SerializeField] Image image;
    [SerializeField] ParticleBoxTrigger particleTrigger;
    [SerializeField] Transform pivot;

    public SynergyData Data;

    public bool singleToken;
    public InputStateBase InputState;

    public Selectable Selectable;

    int count;

    private void Awake()
    {
        Selectable = GetComponent<Selectable>();
        // Created once per tile, so OnSelect and OnDeselect add and remove the same instance.
        InputState = new TokenInputState(this.gameObject);
    }

    public void SetUp(SynergyData data, int value)
    {
        Data = data;
        // With no image the sprite and particle color are skipped, but the count is still stored
        // and shown.
        if(image)
        {
            image.sprite = data.Sprite;
            image.color = data.Color;
            particleTrigger.TriggerSetColor(image.color);
        }
        count = value;

        Refresh();
    }

    public int GetCount() => count;

    void Refresh()
    {
        quantityText.text = count.ToString();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // No tooltip or sound is shown while something is being dragged over the tile.
        if (eventData.dragging) return;
        TooltipManager.Instance.SetUpTokenRework(Data, count);
        AudioMenuOpener.Play(global::Data.SoundType.WalkGround);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void OnSelect(BaseEventData eventData)
    {
        InputManager.AddState(InputState);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        InputManager.RemoveState(InputState);
    }    

    public void OnBeginDrag(PointerEventData eventData)
    {        
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    public void OnDrop(PointerEventData eventData)
    {
    }

    /// <summary>
    /// When the tile is disabled or destroyed, for example when the token panel rebuilds its
    /// children, this ends any drag ghost still showing.
    /// </summary>
    private void OnDisable()
    {
        if (DraggerContainer.Instance)
        {
            DraggerContainer.Instance.End();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // GetMouseButtonDown is true only on the frame the button goes down. Holding C with either
        // button hands the tile to the shopkeeper and skips picking it up.
        if ((Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) && Input.GetKey(KeyCode.C))
        {
            ShopkeeperController.Instance.SendObjectToShopkeeper(this.gameObject);
            return;
        }

        // A right-button press picks with single set to true. A left or middle press picks with
        // single set to false.
        FullPick(eventData.button == PointerEventData.InputButton.Right);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Unpick();
    }

    public void FullPick(bool single)
    {
        HotkeyManager.ShowHotkeyObjects(this.gameObject);

        ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(this.gameObject);

        ParticleBoxManager.TargetToken = this;
        particleTrigger.TriggerApply();
        DraggerContainer.Instance.SetUp(this.Data.Sprite, this.Data.Color);
        TooltipManager.Instance.End();
        // Stored for other code that reads singleToken after the pick.
        singleToken = single;
        Fade();
    }

    public void Unpick()
    {
        HotkeyManager.HideHotkeyObjects();

        ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(null);

        ParticleBoxManager.TargetToken = null;
        particleTrigger.TriggerRemove();
        TooltipManager.Instance.End();
        DraggerContainer.Instance.End();
        Unfade();
    }

    /// <summary>
    /// Changes only alpha, to 0.5. Unfade sets it back to 1 rather than to any earlier alpha.
    /// </summary>
    void Fade()
    {
        var color = image.color;
        color.a = .5f;
        image.color = color;
    }

    void Unfade()
    {
        var color = image.color;
        color.a = 1f;
        image.color = color;
    }

    public Transform GetPivot()
    {
        return pivot;
    }  
    
    public void ShowTooltip()
    {
        TooltipManager.SetControllerPosition(this.transform.position);
        TooltipManager.Instance.SetUpTokenRework(Data, count);
    }

    public void HideTooltip()
    {
        TooltipManager.Instance.End();
    }
}
