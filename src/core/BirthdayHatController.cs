/*
 * On start, sets the sprite of this object's SpriteRenderer, or else its UI Image, to
 * hats.Random().
 */
using UnityEngine;


public class BirthdayHatController : MonoBehaviour
{
    [SerializeField] private System.Collections.Generic.List<Sprite> hats = new System.Collections.Generic.List<Sprite>();
    private void Start()
    {
        if (TryGetComponent(out SpriteRenderer _render))
        {
            _render.sprite = hats.Random();
            // SpriteRenderer wins; any Image here stays unchanged.
            return;
        }
        if (TryGetComponent(out UnityEngine.UI.Image _image))
        {
            _image.sprite = hats.Random();
        }
    }
}
