/*
 * Skill that always succeeds with zero cooldown and does nothing else.
 */
using UnityEngine;

public class StackingSpecial : BaseSkill
{
	public override bool TrySkill(out float cooldown)
	{
		cooldown = 0;
		return true;
	}
}
