/*
 * A buff that tints the entity's graphics for Duration seconds. The fixed Id means an entity holds
 * at most one. Restacking recolors and extends only if it would end later. A coroutine on the
 * BuffController waits for the timer to pass, then removes the buff, and Deactivate resets the
 * color.
 */
using System.Collections;
using UnityEngine;

public class ChangeColorBuff : BuffBase
{
    public float Duration;
    public Color Color;

    private float timer;

    private BuffController controller;
    private GraphicsContainer graphicsContainer;

    public ChangeColorBuff()
    {
        Id = "ColorChange";
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        // The GraphicsContainer must sit on the same GameObject as the BuffController.
        graphicsContainer = controller.GetComponent<GraphicsContainer>();

        graphicsContainer.SetColor(Color);
        buffController.StartCoroutine(BuffMaintainer());

        return true;
    }

    public override void Stack(BuffBase newInstance)
    {
        var changeColorBuff = (ChangeColorBuff)newInstance;

        float newTimer = Time.time + changeColorBuff.Duration;
        // With 3 seconds left, a new Duration of 2 is ignored and the color is kept; a Duration of
        // 5 extends the timer and takes the new color.
        if (newTimer <= timer)
        {
            return;
        }

        timer = newTimer;
        graphicsContainer.SetColor(changeColorBuff.Color);
    }

    public override void Deactivate()
    {
        graphicsContainer.ResetColor();
    }

    private IEnumerator BuffMaintainer()
    {
        // StartCoroutine runs up to the first yield at once, so timer is set before Activate
        // returns. The loop rereads timer every frame, so Stack extensions take effect.
        timer = Time.time + Duration;
        while (Time.time < timer)
        {
            yield return null;
        }
        controller.RemoveBuff(Id);
    }
}
