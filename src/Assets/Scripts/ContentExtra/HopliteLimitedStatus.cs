using UnityEngine;

public class HopliteLimitedStatus : BaseSkill
{
	[SerializeField] private Sprite buffSprite = null;
	[SerializeField] private BaseSkill consumingSkill = null;

	// requires limited status skill to use the stat

	// controllers
	[SerializeField] private string buffKey = "hopliteCDR";
	[SerializeField] private string attributeKey = "hopliteCDR";

	/// <summary>
	/// Added under attributeKey while the buff lives and removed in OnRemove.
	/// </summary>
	[SerializeField] private AttributeValue attributeValue = new AttributeValue(-0.25f, 0);

	// limited status
	private int usesCounter = 3;

	// references
	private BuffController buffController = null;
	private AttributeController attributeController = null;
	private GenericCounterBuff buffRef = null;

	#region Monobehaviour

	private void Awake()
	{
		// controller
		buffController = gameObject.GetComponentPlugged<BuffController>();
		attributeController = gameObject.GetComponentPlugged<AttributeController>();
	}

	protected override void Start()
	{
		base.Start();
		// Each activation of consumingSkill spends one use.
		consumingSkill.OnSkillActivated += OnUse;
	}

	private void OnDisable()
	{
		// make sure buff is disabled on disable
		if (buffRef == null) return;
		// Only the handler is detached here; the buff stays on the controller.
		buffRef.OnDeactivate -= OnRemove;
	}

	#endregion

	#region Skill

	public override bool TrySkill(out float cooldown)
	{
		cooldown = 0;

		// check if buff exists. first time
		if (buffController.TryGetBuff(buffKey, out BuffBase res))
		{
			// adjust counter value
			GenericCounterBuff status = (GenericCounterBuff)res;
			status.SetValue(usesCounter);
		}
		// not found
		else
		{
			RegisterBuff();
		}

		// Always succeeds, with zero cooldown.
		return true;
	}

	private void RegisterBuff()
	{
		// create new buff not limited by time
		buffRef = new GenericCounterBuff(usesCounter, buffKey, buffSprite);
		// unsubscribed when buff deactivates
		buffRef.OnDeactivate += OnRemove;
		// add atribute
		attributeController.AddAttributeValue(attributeKey, attributeValue);
		// Received with no source entity.
		buffController.ReceiveBuff(buffRef, null);
	}
	#endregion

	#region Subscribed

	private void OnRemove()
	{
		// remove attribute
		attributeController.RemoveAttributeValue(attributeKey, attributeValue);
		// reset buff ref
		buffRef = null;
	}

	private void OnUse()
	{
		// Null when no buff was registered here or it has already been removed.
		if (buffRef == null) return;
		// remove one use
		buffRef.AddValue(-1);
	}

	#endregion
}
