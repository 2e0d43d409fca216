/*
 * Mirrors a Health onto a shared boss bar obtained from BossHPManager. Start optionally waits a
 * frame, requests a bar, then waits another frame before calling SetUp with the name and color and
 * sending the current percentage. Health changes push the new percentage, and death plays the
 * bar's kill animation. The null checks cover the frames before Start assigns a bar. Replace ends
 * the current bar and, after a delay, requests a new one under a new name and size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealthBarBoss : MonoBehaviour
{
    [SerializeField] private string bossName = "Boss";
    [SerializeField] private bool useMiniBar = false;
	[SerializeField] private bool delayOneFrame = false;

    public BossHPAux BossHPRef { get; set; }

    private Health health;
    private GraphicsContainer graphicsContainer;

    void Awake()
    {
        health = gameObject.GetComponentPlugged<Health>();
        graphicsContainer = gameObject.GetComponentPlugged<GraphicsContainer>();

        health.OnDiedEvent += OnKill;
    }

    IEnumerator Start()
    {
        if (delayOneFrame) yield return null;

        BossHPRef = BossHPManager.Instance.RequestBar(useMiniBar);

        // SetUp and the first percentage wait one frame after the bar is requested.
        yield return null; 

        BossHPRef.SetUp(bossName, graphicsContainer.MainColor);
        BossHPRef.SetHealth(health.GetPercentage());
    }

    private void OnEnable()
    {
        health.OnChangedEvent += UpdateHpBar;
    }

    private void OnDisable()
    {
        health.OnChangedEvent -= UpdateHpBar;
    }

    public void UpdateHpBar(float a)
    {
        if(BossHPRef)
        {
            BossHPRef.SetHealth(health.GetPercentage());
        }
    }

    private void OnKill(Health a)
    {
        if (BossHPRef)
        {
            BossHPRef.KillAnimation();
        }
    }

    /// <summary>
    /// Its uses some delay, but its a neat thing <3.
    /// </summary>
    public void Replace(string newName, bool isMini, float delay = 1.5f)
    {
        if (BossHPRef)
        {
            BossHPRef.KillAnimation();
        }

        useMiniBar = isMini;
        bossName = newName;

        // The new bar is requested after the delay, once the old bar's kill animation has begun.
        StartCoroutine(ReplaceAux(delay));
    }

    IEnumerator ReplaceAux(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        BossHPRef = BossHPManager.Instance.RequestBar(useMiniBar);

        BossHPRef.SetUp(bossName, graphicsContainer.MainColor);
        BossHPRef.SetHealth(health.GetPercentage());
    }
}
