/*
 * Sets the fill image's fill amount to whatever value it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeavenlyCircle : MonoBehaviour
{
    [SerializeField] private Image circleBase;
    [SerializeField] private Image circleFill;

    public void UpdateValue(float value)
    {
        circleFill.fillAmount = value;
    }
}
