/*
 * Casts nextSkill repeatedly on a timer whose interval is refreshRate run through
 * AttributeController.CalculateCooldown with the scale keys in scales. A single coroutine is kept
 * in refreshRoutine: it starts on enable or Start if none is running and is stopped and cleared on
 * disable, so re-enabling begins a fresh cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CastOnPeriodLego : MonoBehaviour
{
    [SerializeField]
    private float refreshRate = 0.2f;
    [SerializeField]
    private bool scalesWithHaste = true;
    [SerializeField]
    private List<string> scales = new List<string>() { "cdr" };
    [SerializeField]
    private BaseSkill nextSkill;
    private AttributeController attributeController;
    private Coroutine refreshRoutine;

    void Awake() {
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        // scalesWithHaste is read only here, where a false value prints a message with the
        // object's name.
        if(!scalesWithHaste) {
            print("Deprecated! " + gameObject.name);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // OnEnable runs before Start on first activation, so this usually finds the routine
        // already running and starts no second one.
        if(refreshRoutine == null) {
            refreshRoutine = StartCoroutine(Refresh());
        }
    }

    void OnEnable() {
        if(refreshRoutine == null) {
            refreshRoutine = StartCoroutine(Refresh());
        }
    }

    void OnDisable() {
        if(refreshRoutine == null) { return; }
        
        StopCoroutine(refreshRoutine);
        refreshRoutine = null;
    }


    IEnumerator Refresh() {
        
        // The first cast is held back two frames before the first interval begins.
        yield return null;
        yield return null;
        
        while(true) { 
            // The interval is recalculated each cycle, so attribute changes take effect from the
            // next wait.
            yield return new WaitForSeconds(WaitTime());  
            nextSkill.TrySkill(out _);
        }
        
    }

    float WaitTime() {
        if(!attributeController) { return refreshRate; }
        
        return attributeController.CalculateCooldown(refreshRate, scales);
    }
}
