/*
 * Runs the shrine where a player spends one shop token to earn a new pick of active deities. The
 * shrine shows only while the "Mythic" synergy gives at least one deity slot. Dropping a token,
 * directly or through MythicGodTooltip, takes the token and sets MythicData.CanSwap. OnCanSwap
 * reacts to that flag by switching the fire and particle visuals and opening ShrineOverlay. Hover
 * tooltips depend on what is being dragged, and while the shrine is selected its MythicInputState
 * is pushed onto InputManager.
 */
using Synergies;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShrineController : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IHotkeyObject, ITooltipHaver, ISelectHandler, IDeselectHandler
{
    [SerializeField] GameObject shrinePivot;
    [SerializeField] ShrineOverlay shrinePanel;
    [SerializeField] ParticleBoxControl particleBoxControl;
    [SerializeField] GameObject fireGameObject;

    /// <summary>
    /// Reads through Instance, so it needs Awake to have run.
    /// </summary>
    public static bool IsShrineActive => Instance.shrinePivot.activeInHierarchy;

    public static ShrineController Instance;

    InputStateBase inputState;

	public Selectable Selectable { get; set; }

	private void Awake()
    {
        Instance = this;
        Selectable = GetComponent<Selectable>();
        inputState = new MythicInputState(gameObject);
	}

    private void OnEnable()
    {
        SynergyManager.OnSynergyChanged += UpdateSynergy;
        MythicData.OnChangeCanSwap += OnCanSwap;
    }

    private void OnDisable()
    {
        SynergyManager.OnSynergyChanged -= UpdateSynergy;
        MythicData.OnChangeCanSwap -= OnCanSwap;
    }

    private void OnCanSwap(bool state)
    {
        fireGameObject.SetActive(state);
        // The fire shows while a swap is available and the particle box while it is not.
        particleBoxControl.IsActive = !state;
        // The panel opens only if there is at least one deity slot.
        if (state && MythicData.TotalDeities > 0)
            shrinePanel.Open();
    }

    IEnumerator Start()
    {
        // Hidden until the first synergy read below decides whether it shows.
        shrinePivot.SetActive(false);
        OnCanSwap(MythicData.CanSwap);
        // Waits one frame before querying SynergyManager.Instance for the current "Mythic" count.
        yield return null;
        UpdateSynergy(SynergyManager.Instance.GetSynergyAmount(SynergyManager.Instance.GetSynergyByName("Mythic")));
    }

    void UpdateSynergy(SynergyData synergy, int amount)
    {
        if (synergy != null && synergy.Name == "Mythic")
            UpdateSynergy(amount);
    }

    void UpdateSynergy(int amount)
    {
        // Two synergy units give one deity slot, using integer division: 5 gives 2, and 1 gives 0,
        // which hides the shrine.
        MythicData.UpdateTotalDeities(amount / 2);
        shrinePivot.SetActive(MythicData.TotalDeities > 0);
    }

    public void OnDrop(PointerEventData eventData)
    {
        FilterDragInteraction(eventData.pointerDrag);
    }

	public bool FilterDragInteraction(GameObject pointerDrag)
	{
		// The WASD trigger object is cleared on every call, even when the drop is rejected.
		ShopPartyCellOwner.Instance.SetObjectToWASDTrigger(null);
		ShopTokenDisplay token = pointerDrag.GetComponent<ShopTokenDisplay>();
		// Non-token objects are rejected, and so are drops while a swap is already pending, so
		// each swap takes at most one token.
		if (!token || MythicData.CanSwap)
			return false;
		ShopTokenPanel.Instance.TakeTokens((token.Data, 1));
		// Ends the token's drag before the swap flag is set.
		token.OnPointerUp(null);
		MythicData.CanSwap = true;
		return true;
	}

	public void OnPointerEnter(PointerEventData eventData)
    {
        // The tooltip key depends on the drag: a token while a swap is pending gives the blocked
        // text, any other token gives the drag text, a non-token gives the can't-use text, and no
        // drag gives the base text.
        if (eventData.pointerDrag)
        {
            if (eventData.pointerDrag.GetComponent<ShopTokenDisplay>())
            {
                if (MythicData.CanSwap)
                    ShowTooltip("MythicShrineDragTokenBlocked");
                else
                    ShowTooltip("MythicShrineDragToken");
            }
            else
                ShowTooltip("MythicShrineDragCantUse");
        }
        else
            ShowTooltip("MythicShrineBaseTooltip");
    }

    void ShowTooltip(string tooltipKey)
    {
        TooltipManager.Instance?.SetUp(Lean.Localization.LeanLocalization.GetTranslationText("MythicShrine"), Lean.Localization.LeanLocalization.GetTranslationText(tooltipKey), "", "");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TooltipManager.Instance.End();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnPointerClick();
    }

    public void OnPointerClick()
    {
        shrinePanel.Open();
    }

    /// <summary>
    /// Editor-only context menu helpers that inspect or change MythicData directly.
    /// </summary>
    [ContextMenu("DEBUG Print Data")]
    void DEBUGPrint()
    {
        MythicData.DEBUGPrint();
    }

    [ContextMenu("DEBUG Rearm")]
    void DEBUGRearm()
    {
        MythicData.CanSwap = true;
    }

    [ContextMenu("DEBUG IncreaseTotalDeities")]
    void DEBUGIncreaseTotalDeities()
    {
        MythicData.TotalDeities++;
    }

    [ContextMenu("DEBUG DecreaseTotalDeities")]
    void DEBUGDecreaseTotalDeities()
    {
        MythicData.TotalDeities--;
    }

	public void OnSelect(BaseEventData eventData)
	{
		AudioMenuOpener.Play(Data.SoundType.MenuBuy);
		InputManager.AddState(inputState);
	}

	public void OnDeselect(BaseEventData eventData)
	{
		InputManager.RemoveState(inputState);
	}

	public void ShowTooltip()
	{
		TooltipManager.SetControllerPosition(transform.position);
		ShowTooltip("MythicShrineBaseTooltip");
	}

	public void HideTooltip()
	{
		TooltipManager.Instance?.End();
	}

	/// <summary>
	/// Follows the same rule as FilterDragInteraction: only a token is accepted, and only while no
	/// swap is pending.
	/// </summary>
	public bool HotkeyCanReceive(GameObject selectedObject)
	{
		if (MythicData.CanSwap)
			return false;
		return selectedObject.TryGetComponent(out ShopTokenDisplay token);
	}
}
