/*
 * A buff that carries a fractional stack Count. Activate shows an icon with the count rounded
 * down, Stack adds another instance's Count, and RemoveStacks subtracts and removes the buff at
 * zero or below.
 */
using UnityEngine;

public class GenericStackBuff : BuffBase {
    public GenericStackBuff(string id, float count = 1f, Sprite sprite = null) {
        Id = id;
        Sprite = sprite;
        Count = count;
    }

    private BuffController controller;
    private EntityController owner;
    private BuffIcon icon;
    public float Count; 

    public override bool Activate(BuffController buffController, EntityController _owner)
    {
        owner = _owner;
        controller = buffController;
        if(Sprite) {
            icon = buffController.RequestBuffIcon(Id);
            icon.SetUp(Sprite, true);
            // The counter shows the floored value, so a Count of 2.5 appears as 2.
            icon.SetCounter(Mathf.FloorToInt(Count), true);
        }
        return true;
    }

    public override void Stack(BuffBase newInstance) {
        // The incoming buff must be a GenericStackBuff; for any other type the as cast is null and
        // reading Count throws.
        Count += (newInstance as GenericStackBuff).Count;

        if(Sprite)
            icon.SetCounter(Mathf.FloorToInt(Count), true);
    }

    public override void Deactivate() {

    }

    public void RemoveStacks(float count) {
        Count -= count;
        // The buff is removed by id once Count reaches 0 or below, for example a Count of 1 minus
        // 1.5 gives -0.5.
        if(Count <= 0) { controller.RemoveBuff(Id);}
    }
}
