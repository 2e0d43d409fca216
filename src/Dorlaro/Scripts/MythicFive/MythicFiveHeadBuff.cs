/*
 * A buff that registers its holder with MythicFiveHeadController and turns the holder's "ap" into
 * a "cdr" bonus. The controller picks the holder with the highest ap as the star and calls
 * GainStatus with the summed ap of all holders; every other holder gets LoseStatus.
 * ChangeAttribute removes the previous bonus before it adds the new one, so lastUpdateAttribute
 * must always match what is currently applied. Any "ap" change asks the controller for a new pass.
 */
using UnityEngine;

public class MythicFiveHeadBuff : BuffBase
{
    public BuffController controller;
    private BuffIcon icon;

    private AttributeController attributeController;
    private Health health;

    private bool currentStarPupil = false;
    private AttributeValue lastUpdateAttribute = new AttributeValue();
    public float CurrentInt => attributeController.GetAttribute("ap").Value;

    public MythicFiveHeadBuff()
    {
        Id = "MythicFiveHeadBuff";
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        this.controller = buffController;
        attributeController = controller.GetComponent<AttributeController>();
        attributeController.OnAttributeChange += OnAttributeChange;
        health = controller.GetComponent<Health>();
        health.OnDiedEvent += OnDeath;
        MythicFiveHeadController.Add(this);

        return true;
    }

    private void OnDeath(Health health) => MythicFiveHeadController.Remove(this);

    public override void Deactivate()
    {
        MythicFiveHeadController.Remove(this);
        // Swapping in an empty value removes whatever bonus this buff had added.
        ChangeAttribute(new AttributeValue());
    }

    public override void Stack(BuffBase newInstance)
    {

    }

    public void GainStatus(float allInt)
    {
        ChangeAttribute(ConvertIntToHaste(allInt));

        // The icon is requested only when the holder becomes the star, so repeated star passes do
        // not request it again.
        if (!currentStarPupil && Sprite)
        {
            icon = controller.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
        }
        currentStarPupil = true;
    }

    public void LoseStatus(float maxInt)
    {
        // A holder that is not the star gets a bonus from the gap to the star, which is zero or
        // negative: ap 10 against a star with 15 gives -5, which converts to Floor(-10) = -10.
        ChangeAttribute(ConvertIntToHaste(CurrentInt - maxInt));
        if (currentStarPupil && Sprite)
            controller.RemoveBuffIcon(Id);
        currentStarPupil = false;
    }


    private void ChangeAttribute(AttributeValue newAtt)
    {
        // The old bonus is subtracted first; without this, the bonuses would pile up with each
        // pass.
        attributeController.AddAttributeValue("cdr", lastUpdateAttribute * (-1));
        attributeController.AddAttributeValue("cdr", newAtt);
        lastUpdateAttribute = newAtt;
    }

    private AttributeValue ConvertIntToHaste(float intValue)
    {
        // Ap is doubled and floored: 7.3 becomes 14.
        AttributeValue newAtt = new AttributeValue(0f, Mathf.Floor(intValue * 2));
        return newAtt;
    }

    private void OnAttributeChange(string attKey)
    {
        if (attKey != "ap")
            return;
        MythicFiveHeadController.CallUpdate();
    }
}
