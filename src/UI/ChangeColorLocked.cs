/*
 * Sets the Image on the same object to the configured locked color when SetLocked is called after
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeColorLocked : MonoBehaviour
{
    [SerializeField] private Color colorLocked;
    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    public void SetLocked()
    {
        image.color = colorLocked;
    }
}
