/*
 * Pins an impaled entity to its spear. Activate roots the target and subscribes to the spear's
 * release. LateUpdate moves the target onto the screen-clamped spear position each frame. On
 * release the helper removes the root, snaps the target one last time and destroys itself.
 */
using UnityEngine;

public class SpearImpaleAux : MonoBehaviour
{
    EntityController target;
    SpearImpaleEffect spear;
    BuffController buffController;

    public void Activate(EntityController target, SpearImpaleEffect spear)
    {
        this.target = target;
        this.spear = spear;

        buffController = target.GetComponent<BuffController>();
        buffController.ReceiveBuff(new RootBuff() { Duration = -1 }, null);

        spear.OnSpearRelease += SpearDestroyed;
    }

    /// <summary>
    /// Unsubscribing keeps a disabled helper from receiving a later release.
    /// </summary>
    private void OnDisable()
    {
        if (spear)
        {
            spear.OnSpearRelease -= SpearDestroyed;
        }
    }

    void SpearDestroyed()
    {
        buffController.RemoveBuff("Root");
        if (target && spear)
        {
            target.transform.position = CombatSpawner.ClampToScreenStatic(spear.transform.position);
        }

        Destroy(this.gameObject);
    }

    private void LateUpdate()
    {
        if (!target || !spear) { return; }

        target.transform.position = CombatSpawner.ClampToScreenStatic(spear.transform.position);
    }
}
