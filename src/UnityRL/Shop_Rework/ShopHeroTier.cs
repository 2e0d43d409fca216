/*
 * Draws a hero's tier badge and a row of token icons, and plays effects for level-ups and token
 * gains. SetUp rebuilds the icons on each call, and Clear hides the badge and removes them.
 */
using Audio;
using UnityEngine;
using UnityEngine.UI;

public class ShopHeroTier : MonoBehaviour
{
    [SerializeField] Sprite[] tierSprites;
    [SerializeField] Sprite[] tierTokensSprites;
    [SerializeField] Image tierTokenPrefab;
    [SerializeField] Image tierImage;
    [SerializeField] Transform tierTokenParent;

    [SerializeField] GameObject levelUpFX;
    [SerializeField] AudioClip levelUpSFX;
    [SerializeField] AudioClip tokenUpSFX;

    public void SetUp(int level, int maxLevel, int maxPoints, int currentPoints)
    {
        tierTokenParent.gameObject.SetActive(true);

        // The index rises as the level nears the maximum. With maxLevel 3, level 3 gives 2, level
        // 2 gives 1, and level 1 or lower gives 0, clamped to the sprite array.
        var levelSprite = Mathf.Clamp((level + 2) - maxLevel, 0, tierSprites.Length - 1);
        tierImage.sprite = tierSprites[levelSprite];
        tierImage.color = Color.white;

        foreach (Transform child in tierTokenParent)
            Destroy(child.gameObject);

        // At max level no token icons are drawn, except in creative mode.
        if (level == maxLevel && !(PlayerPrefs.GetInt("CreativeMode", 0) == 1))
        {
            return;
        }

        int i = 0;
        // The first currentPoints icons use the tier's token sprite, and the rest up to maxPoints
        // keep the prefab's sprite as empty slots. Level 2 of 3 with 1 of 3 tokens gives one
        // filled icon and two empty ones.
        for (; i < currentPoints; i++)
        {
            var createPoint = Instantiate(tierTokenPrefab, tierTokenParent);
            createPoint.sprite = tierTokensSprites[levelSprite];
            createPoint.gameObject.SetActive(true);
        }

        for (; i < maxPoints; i++)
        {
            var createPoint = Instantiate(tierTokenPrefab, tierTokenParent);
            createPoint.gameObject.SetActive(true);
        }
    }

    public void LevelUp()
    {
        // The effect object is destroyed after 2 seconds.
        Destroy(Instantiate(levelUpFX, transform), 2f);
        SoundManager.Play(levelUpSFX, AudioVolumes.ShopVolume);
    }

    public void GainTokens()
    {
        SoundManager.Play(tokenUpSFX, AudioVolumes.ShopVolume);
    }

    public void Clear()
    {
        tierImage.color = Color.clear;

        foreach (Transform child in tierTokenParent)
            Destroy(child.gameObject);

        tierTokenParent.gameObject.SetActive(false);
    }
}
