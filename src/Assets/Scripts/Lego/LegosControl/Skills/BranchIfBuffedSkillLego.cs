/*
 * A skill that tries nextSkillTrue when its own entity has the buff and nextSkillFalse when it
 * does not. It succeeds and fires OnSkillActivated only when the chosen branch succeeds, and
 * always reports zero cooldown, discarding the branch's cooldown.
 */
using UnityEngine;

public class BranchIfBuffedSkillLego : BaseSkill
{
    [SerializeField]
    private string buffIdNew = "";
    //Deprecated
    [SerializeField]
    private BuffId id;
    [SerializeField]
    private bool removeBuff;
    [SerializeField]
    private BaseSkill nextSkillTrue;
    [SerializeField]
    private BaseSkill nextSkillFalse;
    private BuffController buffController;
    void Awake() {
        buffController = gameObject.GetComponentPlugged<BuffController>();
        if(buffIdNew == "") {
            buffIdNew = id.ToString();
        }
    }

    public override bool TrySkill(out float cooldown) {
        cooldown = 0f;
        if(buffController.TryGetBuff(buffIdNew, out _)) {
            if(!nextSkillTrue.TrySkill(out _)) { return false; }
            // The buff is consumed only after the true branch succeeds, so a failed cast keeps it
            // for the next try.
            if(removeBuff) {
                buffController.RemoveBuff(buffIdNew);
            }
        }
        else {
            if(!nextSkillFalse.TrySkill(out _)) { return false; }
        }
        OnSkillActivated?.Invoke();
        return true;
    }
}
