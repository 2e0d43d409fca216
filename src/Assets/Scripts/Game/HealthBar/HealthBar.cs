/*
 * Drives a unit's HP bar from the Health on the same object. It fills an Image by health
 * percentage, tints it with the GraphicsContainer main color and keeps it in step when that color
 * changes, and draws divider lines every hpPerBar points of max HP. Each health change refills the
 * bar and restarts a fade timer that shows the bar and fades it out after fadeDelay, but only at
 * full health. It also rebuilds the dividers if max HP has changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HealthBar : MonoBehaviour
{
    [SerializeField] private CanvasGroup barGroup;
    [SerializeField] private float fadeDelay;

    [SerializeField] private Image hpBar;
    [SerializeField] private RectTransform hpBarBody;
    [SerializeField] private GameObject hpLine;    

    private List<GameObject> barLines = new List<GameObject>();

    private Coroutine fadeCoroutineRef;
    private Health health;
    private GraphicsContainer graphicsContainer;
    
    /// <summary>
    /// Sentinel that forces the first CreateHealthBarLines call to build the dividers;
    /// ChangeBarLines sets it back to force a rebuild.
    /// </summary>
    private float lastMaxHp = -1;
    private int hpPerBar = 10;

    void Awake()
    {
        health = GetComponent<Health>();
    
        graphicsContainer = GetComponent<GraphicsContainer>();
        SetHPBarColor(graphicsContainer.MainColor);
        graphicsContainer.OnNewMainColor += SetHPBarColor;

        CreateHealthBarLines();
    }

    private void OnEnable()
    {
        health.OnChangedEvent += UpdateHpBar;
    }

    private void OnDisable()
    {
        health.OnChangedEvent -= UpdateHpBar;
    }

    private void SetHPBarColor(Color newColor)
    {
        hpBar.color = newColor;
    }

    public void UpdateHpBar(float a)
    {
        hpBar.fillAmount = health.GetPercentage();

        if (fadeCoroutineRef != null)
        {
            // Restarting the timer means the fade-out delay always counts from the most recent
            // health change.
            StopCoroutine(fadeCoroutineRef);
        }
        
        fadeCoroutineRef = StartCoroutine(StartFade(fadeDelay));

        CreateHealthBarLines();
    }

	private void CreateHealthBarLines()
	{
		if (!hpBarBody || !transform) return;

		var maxHP = health.GetMax();
		// UpdateHpBar calls this on every health change, so dividers are only rebuilt when max HP
		// actually differs from the last build.
		if (lastMaxHp == maxHP) return;
		lastMaxHp = maxHP;

		//~Destroy existing bar lines
		foreach (var barLine in barLines)
		{
			if (barLine)
			{
				Destroy(barLine);
			}
		}

		barLines.Clear();

		//~Create visual bar lines
		var barLength = hpBarBody.rect.width;
		// Segment count is max HP over hpPerBar, rounded and capped at 30. With 45 max HP and 10
		// per bar, 4.5 rounds to even, giving 4 segments and 3 lines.
		var totalMaxBarLines = Mathf.Min(Mathf.RoundToInt(maxHP / hpPerBar), 30);
		var barLineSize = barLength / totalMaxBarLines;

		//~Grab local position controls for bar lines.
		var newBarLinePos = hpBar.gameObject.GetComponent<RectTransform>().anchoredPosition;

		//~Start at 1 to avoid creating a bar-line at the first position.
		for (var i = 1; i < totalMaxBarLines; i++)
		{
			//~Create a new health bar line
			var nextLinePos = new Vector3(hpBarBody.anchoredPosition.x + (barLineSize * i) - (barLength/2), -transform.position.y, transform.position.z);
			// The world position given here is replaced by the anchoredPosition set below.
			var newBarLine = Instantiate(hpLine, nextLinePos, Quaternion.identity, hpBar.gameObject.transform);
			newBarLine.SetActive(true);

			//~Adjust new bar line local position
			var newBarLineRect = newBarLine.GetComponent<RectTransform>();
			// Offsets are measured from the body's center. With a width of 100 and 4 segments,
			// lines land at -25, 0 and 25 relative to the body's x.
			newBarLinePos.x = hpBarBody.anchoredPosition.x + (barLineSize * i) - (barLength / 2);
			newBarLinePos.y = 0.01F;
			newBarLineRect.anchoredPosition = newBarLinePos;

			//~Add the new bar line to the barLines lists
			barLines.Add(newBarLine);
		}
	}

    private IEnumerator StartFade(float delay)
    {
        // Killing any running alpha tween first keeps a fade-out in progress from overriding the
        // reset to fully visible.
        barGroup.DOKill();
        barGroup.alpha = 1;
        yield return new WaitForSeconds(delay);
        // A damaged unit keeps its bar visible; only a unit at exactly full health fades out.
        if(health.GetPercentage() == 1)
        {
            barGroup.DOFade(0, .2f);
        }
    }

    void OnDestroy()
    {
        barGroup.DOKill();
    }

    /// <summary>
    /// Sets the HP-per-divider spacing and rebuilds the dividers at once, even if max HP is
    /// unchanged.
    /// </summary>
    public void ChangeBarLines(int newValue)
    {
        lastMaxHp = -1;
        hpPerBar = newValue;
        CreateHealthBarLines();
    }
}
