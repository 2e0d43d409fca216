/*
 * Oxygen gauge from 0 to 100 that drains over time and drives suffocation. The Decreaser coroutine
 * waits a grace period, then removes decreaseAmount every decreaseDelay seconds. GainOxygen
 * normally restarts that timer before adding oxygen. Every value change goes through UpdateMeter,
 * which clamps the value, switches the suffocation flag and damage aura at zero, and refreshes the
 * text and bubble. While suffocating, Update turns elapsed time into a level and pushes it to the
 * AttributeController every frame.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class OxygenMeter : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened meter is the one OxygenDispenser and
    /// OxygenEffect reach.
    /// </summary>
    public static OxygenMeter Instance;

    /// <summary>
    /// Defaults lose 4 points each second after a 0.5 s grace. Start changes this on difficulty 2.
    /// </summary>
    private float decreaseAmount = 4;
    private float decreaseDelay = 1;
    private float decreaseDelayGrace = 0.5f;
    private string textSufix = "%";
    [SerializeField] private AuraEmitter damageAura;

    [SerializeField] private TMP_Text textRenderer;
    [SerializeField] private SpriteRenderer kingBuble;
    private int oxygenMeter = 100;

    private Coroutine decreaseCoroutine;
    private bool sufocatingFlag = false;
    private Vector3 baseScale;
    private float bubbleStartingAlpha;

    private int level;
    private float nextLevelDelay = 1.5f;
    private float nextLevelTimer;
    private AttributeController attributeController;

    void Awake()
    {
        Instance = this;
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
    }

    void Start()
    {
        // GainOxygen can start the drain before Start runs, so this avoids starting a second
        // Decreaser.
        if (decreaseCoroutine == null)
        {
            decreaseCoroutine = StartCoroutine(Decreaser());
        }

        // Scale and alpha are captured once here. UpdateMeter and BlinkBubble scale and restore
        // the bubble from these values.
        if (kingBuble)
        {
            baseScale = kingBuble.transform.localScale;
            bubbleStartingAlpha = kingBuble.color.a;
        }

        // Halves both delays and drains one point more: 1.5 s to 0.75 s per level, and 4 points
        // per 1 s to 5 points per 0.5 s.
        if (DifficultyManager.Instance.Difficulty == 2) {
            nextLevelDelay /= 2;
            decreaseDelay /= 2;
            decreaseAmount++;
        }
    }

    void Update()
    {
      // The level is the number of whole nextLevelDelay periods spent at zero oxygen; with 1.5 s,
      // 3.2 s suffocating gives level 2. It drops back to 0 as soon as the meter rises above zero.
      if (sufocatingFlag)
    {
        nextLevelTimer += Time.deltaTime;
        var tempLevel = nextLevelTimer / nextLevelDelay;
        level = Mathf.FloorToInt(tempLevel);
    }
    else
    {
        level = 0;
        nextLevelTimer = 0;
    }
    attributeController.SetLevel(level);
    }

    /// <summary>
    /// Restarts the drain, so the next loss comes after the grace period plus one full tick.
    /// </summary>
    void Reset()
    {
        if (decreaseCoroutine != null)
        {
            StopCoroutine(decreaseCoroutine);
        }

        decreaseCoroutine = StartCoroutine(Decreaser());
    }

    [ContextMenu("Gain")]
    public void TestGain()
    {
        GainOxygen(5);
    }

    [ContextMenu("Stop")]
    public void TestStop()
    {
        StopOxygen("Danger!");
    }

    /// <summary>
    /// With reset true, a gain of 5 at 20 gives 25, and the next drain lands 1.5 s later at default
    /// timings.
    /// </summary>
    public void GainOxygen(int amount = 5, bool reset = true)
    {
        if (reset)
        {
            Reset();
        }
        UpdateMeter(amount);
    }
    
    public int GetCurrent()
    {
      return oxygenMeter;
    }

    public void StopOxygen(string text = "Danger!")
    {
        // Returns early once the GameObject has been destroyed.
        if (!gameObject) { return; }

        // Halts the drain for good. Adding 1 lifts a meter at zero out of suffocation, and then
        // the text is overwritten.
        if (decreaseCoroutine != null)
        {
            StopCoroutine(decreaseCoroutine);
        }

        UpdateMeter(1);
        textRenderer.text = text;
    }

    public void EndOxygen()
    {
        if (decreaseCoroutine != null)
        {
            StopCoroutine(decreaseCoroutine);
        }
        // Fills the meter to 100 with the drain stopped, then replaces the percentage text.
        UpdateMeter(100);
        textRenderer.text = "Doom!";
    }

    IEnumerator Decreaser()
    {
        yield return new WaitForSeconds(decreaseDelayGrace);
        // Never exits on its own; it only ends through StopCoroutine.
        while (true)
        {
            yield return new WaitForSeconds(decreaseDelay);
            UpdateMeter(-decreaseAmount);
        }
    }

    void UpdateMeter(float amount)
    {
        if (!Instance) { return; }

        var previousMeterValue = oxygenMeter;
        // The float amount is truncated to int before clamping to 0..100.
        oxygenMeter = Mathf.Clamp(oxygenMeter + (int)amount, 0, 100);

        if (oxygenMeter == 0)
        {
            // Only the first arrival at zero starts the aura. Later calls at zero return here,
            // leaving text and bubble untouched.
            if (sufocatingFlag)
            {
                return;
            }
            sufocatingFlag = true;
            damageAura?.StartAura();
        }
        else
        {
            sufocatingFlag = false;
            damageAura?.StopAura();
        }

        textRenderer.text = oxygenMeter.ToString() + textSufix;

        if (!kingBuble) { return; }

        if (oxygenMeter > 0)
        {
            // The 0.3 floor is not scaled by baseScale. With baseScale 1 and the meter at 50, the
            // scale is 0.3 + 0.35 = 0.65.
            kingBuble.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f) + (baseScale  * (oxygenMeter / 100f) * 0.7f);
        }
        else
        {
            kingBuble.transform.localScale = new Vector3(0, 0, 0);
        }
        
        // Starts blinking only on the step that crosses from 30 or above to below 30, so there is
        // one coroutine per crossing.
        if(oxygenMeter < 30 && previousMeterValue >= 30)
        {
            StartCoroutine(BlinkBubble());
        }
    }

    /// <summary>
    /// Each half-cycle lasts 1 / max(30 - meter, 0.5) seconds: 0.1 s at 20, 1 s at 29. Alpha is not
    /// restored at zero, and the loop ends once the meter is back at 30 or more.
    /// </summary>
    IEnumerator BlinkBubble()
    {
        while (oxygenMeter < 30)
        {
            if (kingBuble)
            {
                kingBuble.color = new Color(kingBuble.color.r, kingBuble.color.g, kingBuble.color.b, 0); 
            }
            
            yield return new WaitForSeconds(1 / Mathf.Max(30 - oxygenMeter, .5f));

            if (oxygenMeter > 0 && kingBuble)
            {
                kingBuble.color = new Color(kingBuble.color.r, kingBuble.color.g, kingBuble.color.b, bubbleStartingAlpha);
            }

            yield return new WaitForSeconds(1 / Mathf.Max(30 - oxygenMeter, .5f));
           
        }
    }

}
