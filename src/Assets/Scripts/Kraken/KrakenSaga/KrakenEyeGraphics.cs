/*
 * Drives an eye animation. A looping coroutine alternates CloseEye and OpenEye triggers on two
 * timers. When skillRef fires, the eye closes after half a second and fadeAndDie is started. When
 * skillController is set, it gets a hard refresh 2 seconds after Awake.
 */
using System.Collections;
using UnityEngine;

public class KrakenEyeGraphics : MonoBehaviour
{
    private static readonly int CloseEyeKey = Animator.StringToHash("CloseEye");
    private static readonly int OpenEyeKey = Animator.StringToHash("OpenEye");
    [SerializeField]
    private FadeAndDie fadeAndDie;
    [SerializeField]
    private float cooldownClose = 2f;
    [SerializeField]
    private float cooldownOpen = 2f;
    [SerializeField]
    private bool loopAnim = true;
    [SerializeField]
    private SkillController skillController;
    [SerializeField]
    private BaseSkill skillRef;
    private Animator anim;

    void Awake() {
        anim = GetComponent<Animator>();
        if(skillRef) {
            skillRef.OnSkillActivated += CloseEye;        
        }

        if(skillController) {
            StartCoroutine(ActivateAfterStill());
        }
    }

    void Start() {
        StartCoroutine(CloseOpen());
    }

    /// <summary>
    /// The do-while closes and reopens once even when loopAnim is false; loopAnim is re-read after
    /// each full cycle.
    /// </summary>
    IEnumerator CloseOpen() {
        do {
            yield return new WaitForSeconds(cooldownClose);
            anim.SetTrigger(CloseEyeKey);
            yield return new WaitForSeconds(cooldownOpen);
            anim.SetTrigger(OpenEyeKey);
        } while(loopAnim);
    }

    private void CloseEye() {
        StartCoroutine(CloseEyeAux());
    }

    /// <summary>
    /// Each activation of skillRef starts its own delayed close, so rapid activations stack
    /// triggers and fadeAndDie calls.
    /// </summary>
    IEnumerator CloseEyeAux() {
        yield return new WaitForSeconds(0.5f);
        anim.SetTrigger(CloseEyeKey);
        fadeAndDie.Activate(0.5f, 1f);
    }

    IEnumerator ActivateAfterStill() {
        yield return new WaitForSeconds(2f);
        skillController.Refresh(true);
        yield break;
    }
}
