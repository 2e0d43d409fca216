/*
 * Choreographs a boss that enters and leaves the screen. Start hides the health bar, parks the
 * boss at positionOut, hooks the main skill controller so that its Stop and Refresh are passed to
 * the other listed controllers, stops it, then calls Advance. Advance slides the boss in over 2
 * seconds and only then unlocks skills and shows the health bar. Retreat reverses this and parks
 * the boss far off at y 99. StartImmortality and EndImmortality pin health to a snapshot between
 * them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class KrakenSpecialControls : MonoBehaviour
{
    [SerializeField]
    private Vector2 position = new Vector2(0f, 2f);
    [SerializeField]
    private Vector2 positionOut = new Vector2(0f, 6f);
    [SerializeField]
    private List<SkillController> skillControllers = new List<SkillController>();
    [SerializeField]
    private Animator danceAnimation;
    [SerializeField]
    private HealthBarBoss healthBarBoss;
    [SerializeField]
    private SkillController mainSkillController;
    [SerializeField]
    private GameObject tentacles;
    private EntityController entity;
    private Health health;
    /// <summary>
    /// Snapshot from GetPercentage taken by StartImmortality and written back on every health
    /// change.
    /// </summary>
    private float healthCurrent;

    void Awake() {
        health = gameObject.GetComponentPlugged<Health>();
        entity = gameObject.GetComponentPlugged<EntityController>();
    }

    void Start() {
        healthBarBoss.enabled = false;
        if(KingController.Instance) {
            KingController.Instance.GetComponent<Health>().OnDiedEvent += OnKingDeath;
        }
        transform.position = positionOut;
        mainSkillController.OnStop += OnStopMain;
        mainSkillController.OnRefresh += OnRefreshMain;
        // The handlers are attached before this Stop, so it also stops every active secondary
        // controller before the entry tween begins.
        mainSkillController.Stop();
        Advance();
    }


    private void OnStopMain() {
        foreach(var item in skillControllers) {
            // Controllers whose component or GameObject is inactive at this moment are skipped and
            // are not caught up later.
            if(item.isActiveAndEnabled) {
                item.Stop();
            }
        }
    }
    private void OnRefreshMain(bool hardRefresh) {
        foreach(var item in skillControllers) {
            if(item.isActiveAndEnabled) {
                item.Refresh(hardRefresh);
            }
        }
    }

    public void Advance() {
        transform.DOMove(position, 2f).From(positionOut).onComplete += () => {
            tentacles.SetActive(true);
            // Detaching the tentacles leaves them in world space, so they stay put when the boss
            // later moves out.
            tentacles.transform.SetParent(null);
            mainSkillController.Locked = false;
            mainSkillController.Refresh(true);
            // The entity's type becomes Unit only after the entry tween has completed.
            entity.Type = EntityType.Unit;
            healthBarBoss.enabled = true;
        };
    }

    public void Retreat() {
        mainSkillController.Stop();
        // Locking after Stop keeps the main controller from starting again while the boss is away;
        // Advance clears the lock.
        mainSkillController.Locked = true;
        transform.DOMove(positionOut, 2f).From(position).onComplete += () => {
            transform.position = new Vector3(0, 99);
        };
    }

    public void StartImmortality() {
        // Calling StartImmortality twice without EndImmortality subscribes Immortality twice, and
        // one EndImmortality then removes only one of them.
        healthCurrent = health.GetPercentage();
        health.OnChangedEvent += Immortality;
        healthBarBoss.enabled = false;
    }

    public void EndImmortality() {
        health.OnChangedEvent -= Immortality;
        healthBarBoss.enabled = true;
    }


    private void OnKingDeath(Health a) {
        if(danceAnimation) {
            danceAnimation.enabled = true;
        }
    }

    /// <summary>
    /// Ignores the changed amount and writes the snapshot back, undoing any damage or healing taken
    /// while subscribed.
    /// </summary>
    private void Immortality(float a) {
        health.SetCurrent(healthCurrent, true);
    }
}
