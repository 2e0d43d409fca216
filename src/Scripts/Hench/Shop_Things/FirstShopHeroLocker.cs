/*
 * Whenever any party hero reports a purchase, this clears the shop hero's data if it is still set
 * and dims the hero portrait, and a visible pet image, to half opacity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FirstShopHeroLocker : MonoBehaviour
{
    [SerializeField] private ShopHero shopHero;
    [SerializeField] private Image heroImage, petImage;
    [SerializeField] private PartyHero[] heroes;
    private void Start()
    {
        foreach (PartyHero hero in ShopPartyCellOwner.Instance.GetPartyHeroes())
        {
            // The handler ignores its argument, so a purchase in any party slot triggers the
            // reset.
            hero.OnBuyHero += _ => { 
                // reset the hero
                if (shopHero.HeroDataL == null)
                {  // only reset when it was actually bought, not on start
                    return;
                }
                shopHero.HeroDataL = null;

                heroImage.color = new Color(1f, 1f, 1f, 0.5f);
                if (petImage.color != Color.clear)
                {
                    petImage.color = new Color(1f, 1f, 1f, 0.5f);
                }
            };
        }
    }
}
