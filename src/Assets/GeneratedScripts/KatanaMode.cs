/*
 * On start, sets the parent GraphicsContainer's weapon sprite to the katana sprite and adds the
 * serialized damage and cooldown values to the entity's attributes under the keys dmg and cdr.
 */
using UnityEngine;

public class KatanaMode : MonoBehaviour
{
	[SerializeField]
	private AttributeValue cooldownAttribute;

	[SerializeField]
	private AttributeValue damageAttribute;

	[SerializeField]
	private Sprite katanaSprite;

	private void Start()
	{
		GetComponentInParent<GraphicsContainer>().WeaponSpriteRenderer.sprite = katanaSprite;
		AttributeController componentPlugged = base.gameObject.GetComponentPlugged<AttributeController>();
		componentPlugged.AddAttributeValue("dmg", damageAttribute);
		componentPlugged.AddAttributeValue("cdr", cooldownAttribute);
	}
}
