/*
 * Roots the target for duration. Targets whose original team is Allies also get damage immunity
 * through a visible HideBuff lasting duration plus immortalityExtra. When the root ends, a
 * coroutine hides allied visuals, disarms them for immortalityExtra, plays the entry splash, moves
 * them to the KingController position and plays the exit splash when the extra time ends.
 */
using System.Collections;
using UnityEngine;

public class SirenTauntDiveEffect : EffectBase {

    [SerializeField] float duration = 3f;
    [SerializeField] float immortalityExtra = 2f;

    [SerializeField] BaseSkill splashFXIn;
    [SerializeField] BaseSkill splashFXOut;
    

    HideBuff hideBuff;

    Coroutine activeHideCoroutine;

    BuffController buffController;
    EntityController entityController;
    
    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        if (!target) return;

        entityController = target;

        buffController = target.GetComponent<BuffController>();
        
        buffController.ReceiveBuff(new RootBuff { Duration = duration}, owner);

        if (entityController.OriginalTeam == (int) Team.Allies)
            buffController.ReceiveBuff(hideBuff = new HideBuff { Duration = duration + immortalityExtra, HideVisualsFlag = false}, owner);

        activeHideCoroutine = StartCoroutine(ActivateHide(entityController, buffController, hideBuff));
    }

    IEnumerator ActivateHide(EntityController diveTarget, BuffController diveBuffs, HideBuff diveHide) {

        // Example with 3 and 2: rooted from 0 to 3 s and immune from 0 to 5 s. At 3 s the unit is
        // hidden, disarmed and moved. At 5 s comes the exit splash, and the HideBuff timer removes
        // the buff, whose Deactivate shows the visuals again.
        yield return new WaitForSeconds(duration);

        // The hideBuff field is assigned only for allies, and non-allies leave here before it is
        // used.
        if(diveTarget.OriginalTeam != (int) Team.Allies) yield break;

        if(diveHide != null) diveHide.HideVisuals();

        diveBuffs.ReceiveBuff(new DisarmBuff { Duration = immortalityExtra}, null);

        splashFXIn?.TrySkill(out float cd);

        if(KingController.Instance)
            diveTarget.transform.position = KingController.Instance.transform.position;

        yield return new WaitForSeconds(immortalityExtra);

        splashFXOut?.TrySkill(out cd);
        
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
        
    }

}
