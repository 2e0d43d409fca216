/*
 * Swaps this SpriteRenderer's sprite to newSprite when the owl enters its second phase.
 */
using UnityEngine;

public class OwlSwapSprite : MonoBehaviour
{
    [SerializeField] private Sprite newSprite;
    [SerializeField] private OwlMovement owlMovement;
    private SpriteRenderer spriteRenderer;
    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
    private void OnEnable()
    {
        owlMovement.OnSecondPhaseEnter += OnSecondPhaseEnter;
        // Applying the swap here as well covers an owl that entered the second phase before this
        // component was enabled.
        if(owlMovement.SecondPhaseFlag) { OnSecondPhaseEnter(); }
    }
    private void OnDisable()
    {
        owlMovement.OnSecondPhaseEnter -= OnSecondPhaseEnter;
    }
    private void OnSecondPhaseEnter()
    {
        spriteRenderer.sprite = newSprite;
    }
}
