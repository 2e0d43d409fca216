/*
 * Buff that only tracks where its carrier stands. The FloorChecker started in Activate maps
 * position each frame to 0 (within 3 units of (0, 0.1)), 1 (x < 0) or 2 (otherwise). ChangeDeity
 * raises OnDeityChange whenever that index changes. It grants no stats and sets no icon.
 */
using System.Collections;

using UnityEngine;

public class DreekArenaBuffNanaAux : BuffBase
{
    /// <summary>
    /// Starts at 0, so a carrier standing in the center at activation raises no event.
    /// </summary>
    public int CurrentDeity;

    public Sprite BlankSprite;
    public Sprite RedSprite;
    public Sprite BlueSprite;

    public System.Action<int> OnDeityChange;

    private Transform entityTransform;

    private BuffController controller;

    private readonly float centerDistance = 3f;

    private Vector2 center = new Vector2(0, 0.1f);

    public DreekArenaBuffNanaAux()
    {
        Id = "DreekBuffNana";
    }

    public override bool Activate(BuffController buffController, EntityController owner)
    {
        controller = buffController;
        entityTransform = buffController.transform;

        controller.StartCoroutine(FloorChecker());
        
        return true;
    }

    public override void Deactivate() { }

    public override void Stack(BuffBase newInstance) { }

    private IEnumerator FloorChecker()
    {
        while (true)
        {
            yield return null;

            if (Vector2.Distance(entityTransform.position, center) <= centerDistance)
            {
                ChangeDeity(0);
            }
            else
            {
                ChangeDeity(entityTransform.position.x < 0 ? 1 : 2);
            }
        }
    }

    /// <summary>
    /// Example: moving from (-5, 0) to (0, 1) turns 1 into 0, so listeners get 0 once; later center
    /// frames return here early.
    /// </summary>
    private void ChangeDeity(int newEntity)
    {
        if (CurrentDeity == newEntity)
        {
            return;
        }

        CurrentDeity = newEntity;

        OnDeityChange?.Invoke(CurrentDeity);
    }
}
