/*
 * Mirrors a cooldown's state as a marker buff on the same entity. The ICooldown raises enter and
 * reset events that add or remove the buff: in mode 1 the buff is shown while the cooldown is
 * ready, and in mode 2 while it counts down. Event subscriptions follow the component's enable and
 * disable state.
 */
using UnityEngine;

public class CooldownIndicatorBuffPluggin : MonoBehaviour
{
    [SerializeField]
    private string buffIdNew = "";
    [SerializeField]
    private MonoBehaviour cooldownLego;
    [SerializeField, Range(1,2), Tooltip("1 is When ready, 2 is Cooldown Countdown")]
    private int mode = 1;
    [SerializeField]
    private Sprite buffSprite;
    [SerializeField]
    private BuffId buffId;

    private EntityController entityController;
    private BuffController buffController;

    private ICooldown cooldownReal;

    void Awake() {
        buffController = gameObject.GetComponentPlugged<BuffController>();
        entityController = gameObject.GetComponentPlugged<EntityController>();

        // Deprecated
        if(buffIdNew == "") {
            buffIdNew = buffId.ToString();
        }


        // The cast gives null when the serialized component doesn't implement ICooldown, and
        // SetCooldownReal ignores null, so no events are tracked.
        SetCooldownReal(cooldownLego as ICooldown);

        if(cooldownReal != null) {
            // A cooldown already at zero coolup is ready at start, so mode 1 shows the buff now
            // instead of waiting for the next reset event.
            if(mode == 1 && cooldownReal.GetCoolup() <= 0) {
                AddBuff();
            }
        }
    }

    public void SetCooldownReal(ICooldown newCooldown) {
        if(newCooldown != null) {
            // Unsubscribing from the old cooldown before swapping keeps handlers off it, and the
            // enabled check stops OnEnable from adding a second subscription.
            if(isActiveAndEnabled) { OnDisable(); }
            cooldownReal = newCooldown;
            if(isActiveAndEnabled) { OnEnable(); }
        }
    }

    void OnEnable() {
        if(cooldownReal == null) { return; }
        cooldownReal.OnCooldownEnter += OnCooldownEnterAction;
        cooldownReal.OnCooldownReset += OnCooldownResetAction;
    }

    void OnDisable() {
        if(cooldownReal == null) { return; }
        cooldownReal.OnCooldownEnter -= OnCooldownEnterAction;
        cooldownReal.OnCooldownReset -= OnCooldownResetAction;
    }

    private void OnCooldownEnterAction(float cooldown) {
        // An entered value of -1 is ignored, leaving the buff as it is.
        if(cooldown == -1f) { return; }

        switch(mode) {
            case 1:
                RemoveBuff();
                break;
            case 2:
                AddBuff();
                break;
            default:
                break;
        }
    }

    private void OnCooldownResetAction() {
        switch(mode) {
            case 1:
                AddBuff();
                break;
            case 2:
                RemoveBuff();
                break;
            default:
                break;
        }
    }

    private void AddBuff() {        
        // The presence check keeps repeated events from stacking duplicate buffs under the same
        // id.
        if(!buffController.TryGetBuff(buffIdNew, out _)) {
            buffController.ReceiveBuff(new EmptyBuff(buffIdNew, buffSprite, -1f), entityController);
        }
    }

    private void RemoveBuff() {
        if(buffController.TryGetBuff(buffIdNew, out _)) {
            buffController.RemoveBuff(buffIdNew);
        }
    }
}
