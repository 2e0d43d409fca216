/*
 * Casts nextSkill on a health change whose amount is at least triggerOnDamageAmount while the
 * health percentage is no higher than triggerOnPercentage. With the default 1.1 the percentage
 * check passes for any percentage up to 1.1.
 */
using UnityEngine;

public class CastOnDamageTakenLego : MonoBehaviour
{
    [SerializeField, Range(0,1.1f)]
    private float triggerOnPercentage = 1.1f;
    [SerializeField]
    private float triggerOnDamageAmount;
    [SerializeField]
    private BaseSkill nextSkill;
    private Health health;
    private bool selfLock = false;

    void Awake() {
        health = gameObject.GetComponentPlugged<Health>();
    }

    void Start() {
        health.OnChangedEvent += TakeDamage;
    }

    void TakeDamage(float amount) {
        if(selfLock) { return; }
        if(amount < triggerOnDamageAmount) { return; }
        if(health.GetPercentage() > triggerOnPercentage) { return; }

        // The lock drops nested triggers raised while nextSkill is still running, such as damage
        // the skill itself deals.
        selfLock = true;
        nextSkill.TrySkill(out _);
        selfLock = false;
    }
}
