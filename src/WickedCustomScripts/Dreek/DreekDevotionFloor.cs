/*
 * Tints an arena floor sprite along a colour list indexed by score and reports a matching 0–1
 * devotion value to ChangeAlphaBasedOnDevotion. DreekGodScore calls SwitchColor on each counted
 * death. In boss fights, Start instead sets the colour from the last two round results.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WickedCustomScripts;

public class DreekDevotionFloor : MonoBehaviour
{
    [SerializeField] 
    private SpriteRenderer spriteRenderer;
    [SerializeField] 
    private List<Color> colors = new List<Color>();
    
    public static DreekDevotionFloor Instance;
    
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        if (!CombatSpawner.Instance.IsBoss())
            return;
        
        var (score, previousScore) = DreekProgressController.ScoreResult;
        int currentPetsPlus = 0, currentPetsMinus = 0;
        // ScoreResult uses 1 when red outscored blue and 2 when blue did. The side that won more
        // of the two recorded rounds takes its end of the list, and a draw leaves the sprite
        // unchanged.
        if (score == 1)
            currentPetsPlus++;
        if (previousScore == 1)
            currentPetsPlus++;
        if (score == 2)
            currentPetsMinus++;
        if (previousScore == 2)
            currentPetsMinus++;
        
        if (currentPetsPlus > currentPetsMinus)
        {
            spriteRenderer.color = colors[^1];
            ChangeAlphaBasedOnDevotion.Instance.SetDevotion(Mathf.Clamp01(1));
        }
        else if (currentPetsPlus < currentPetsMinus)
        {
            spriteRenderer.color = colors[0];
            ChangeAlphaBasedOnDevotion.Instance.SetDevotion(Mathf.Clamp01(0));
        }
    }

    public void SwitchColor(int tier)
    {
        // Tier is expected in -10..10. Example: tier 3 gives i = 6 and, being odd, blends colors 6
        // and 7; tier -4 gives i = 3 and uses colors[3]. Devotion saturates at ±5, so tier 3 gives
        // 0.8.
        int i = (tier + 10) / 2;
        var color = tier % 2 != 0 ? GetIntermediateColor(i, i + 1) : colors.SafeIndex(i);

        spriteRenderer.color = color;
        ChangeAlphaBasedOnDevotion.Instance.SetDevotion(Mathf.Clamp01(tier / 10f + 0.5f));
    }

    private Color GetIntermediateColor(int firstIndex, int secondIndex)
    {
        var firstColor = colors.SafeIndex(firstIndex);
        var secondColor = colors.SafeIndex(secondIndex);

        // The Color constructor without alpha makes the blend fully opaque.
        return new Color((firstColor.r + secondColor.r) / 2, (firstColor.g + secondColor.g) / 2, (firstColor.b + secondColor.b) / 2);
    }
}
