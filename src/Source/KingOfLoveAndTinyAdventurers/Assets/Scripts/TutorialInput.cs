/*
 * Tutorial sprite that stays active only on map layer 0 and fades out after Hide is called, driven
 * frame by frame in Update.
 */
using UnityEngine;

public class TutorialInput : MonoBehaviour
{
    bool hideIt = false;

    void Start()
    {
        if(MapGlobalInfo.actualLayer != 0)
        {
            gameObject.SetActive(false);
            return;
        }
    }

    private void Update()
    {
        //es para el fade out actually
        if(!hideIt)
        {
            return;
        }

        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if(spriteRenderer)
        {
            Color color = Color.white;
            // Each frame moves alpha 0.5% of the way to 0, so the fade speed depends on the frame
            // rate; RGB is reset to white.
            color.a = Mathf.Lerp(spriteRenderer.color.a, 0f, 0.005f);
            spriteRenderer.color = color;

            if(spriteRenderer.color.a  <= 0.01f)
            {
                color.a = 0;
                spriteRenderer.color = color;
                hideIt = false;
            }

        }
    }

    public void Hide()
    {
        if(GetComponent<SpriteRenderer>().color.a > 0.01f)
        {
            hideIt = true;
        }
    }
}
