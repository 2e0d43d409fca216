/*
 * Spawns localized floating text with the configured color, size, speed and lifetime, slightly
 * offset. It appears either at the target (or the activator) or at the owner. Activate picks the
 * position and PlayAtPosition builds the spawn request. Subclasses can override PlayAtPosition to
 * change the text first.
 */
using FM.FloatingText;
using Lean.Localization;
using UnityEngine;

public class FloatingTextEffect : EffectBase
{
    [SerializeField] private Color textColor = Color.white;
    [SerializeField] private float textLifetime = 1.2f;
    [SerializeField] private float textSpeed = 1f;
    [SerializeField] private int textSize = 6;
    [SerializeField] private Vector3 _offset = new Vector3(0, 0.1f, 0);
    [SerializeField] bool spawnAtTarget = false;
    [SerializeField][TextArea(2, 5)] protected string textContent = "Undefined";

    public override void Activate(EntityController target, EntityController owner, GameObject activator = null)
    {
        var position = Vector3.zero;

        // In target mode, with neither target nor activator, the text still spawns near the world
        // origin. In owner mode, a missing owner spawns nothing.
        if(spawnAtTarget)
        {
            if (target) position = target.transform.position;
            else if (activator) position = activator.transform.position;
        }
        else
        {
            if (owner) position = owner.transform.position;
            else return;
        }

        PlayAtPosition(position);
    }

    public override void LoadAttributes(AttributeController attributeController)
    {
    }

    public virtual void PlayAtPosition(Vector3 position)
    {
        var floatingTextInfo = new FloatingTextInfo
        {
            Color = textColor,
            Lifetime = textLifetime,
            Speed = textSpeed,
            Size = textSize,
            Text = LeanLocalization.GetTranslationText(textContent, "", textContent),
            Position = (position + _offset)
        };
        FMFloatingTextSpawner.Instance.Spawn(floatingTextInfo, false);
    }

    /// <summary>
    /// The setters overwrite the serialized fields, so every later activation uses the new text or
    /// color.
    /// </summary>
    public void SetText(string text)
    {
        textContent = text;
    }

    public void SetColor(Color color)
    {
        textColor = color;
    }
}
