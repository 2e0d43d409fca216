/*
 * Tutorial panel that shows only from map layer 3 on, and only while every non-null hero other
 * than the king is still level 1. When shown, it grows by layer/20 over one second and triggers a
 * shake. Hide starts a per-frame fade of the image and its child text, after which the object is
 * deactivated.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialMaw : MonoBehaviour
{
    bool hideIt = false;
    private void Start()
    {
        if(MapGlobalInfo.actualLayer < 3)
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            //cualquier heroe en nivel mayor a uno, mata el tutorial
            foreach(HeroDataRework heroData in PartyData.Instance.HeroesRework)
            {
                // The name check ignores case; the first other hero found at any level but 1 hides
                // the panel.
                if(heroData && heroData.Level != 1 && heroData.Name.ToLower() != "king")
                {
                    if(gameObject)
                    {
                        gameObject.SetActive(false);
                    }
                    return;
                }
            }
        }

        // Example: on layer 4 the scale goes to 1.2 times its current value.
        transform.DOScale(transform.localScale * (1 + (MapGlobalInfo.actualLayer / 20f)),1);

        BRAVETOR.Utilities.HelperExtras.Shake();
    }

    private void Update()
    {
        //es para el fade out actually
        if(!hideIt)
        {
            return;
        }

        Image image = GetComponent<Image>();
        TMPro.TextMeshProUGUI text = GetComponentInChildren<TMPro.TextMeshProUGUI>();
        if(image)
        {
            Color color = Color.white;
            Color colorText = text.color;

            // Both alphas move 5% of the way to 0 each frame; the image RGB is reset to white.
            color.a = Mathf.Lerp(image.color.a, 0f, 0.05f);
            colorText.a = Mathf.Lerp(colorText.a, 0f, 0.05f);

            image.color = color;
            text.color = colorText;
            

            if (image.color.a  <= 0.01f)
            {
                color.a = 0;
                image.color = color;
                text.color = colorText;

                hideIt = false;

                gameObject.SetActive(false);
            }
            
        }

    }

    public void Hide()
    {
        if(GetComponent<Image>().color.a > 0.01f)
        {
            hideIt = true;
        }
    }
}
