/*
 * Shows a speech balloon whose lines come from localization keys built as "ItemsSpeech" plus a
 * number, with textToDisplay supplying only how many lines there are; clicks step through them and
 * then destroy the whole root object.
 */
using Lean.Localization;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This class controls the dialogue system during the Tutorial
/// </summary>
public class SpeechBaloonTextSetup : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] TMP_Text textBox;
    [TextArea(2, 5)]
    [SerializeField] List<string> textToDisplay;
    [SerializeField] bool disableClickingInItem;
    [SerializeField] bool isSequence = true;

    int index = 0;

    void Start()
    {
        if (textToDisplay.Count > 0)
        {
            // Sequence mode starts at key 0; otherwise one key is picked at random, e.g. with 3
            // entries Random.Range yields 0 to 3 and the clamp turns 3 into 2.
            if(isSequence)     
                textBox.text = ColorManager.Instance.ReplaceColorTags(LeanLocalization.GetTranslationText("ItemsSpeech" + index, "", null, true).Replace("\\n","\n"));
            else
                textBox.text = ColorManager.Instance.ReplaceColorTags(LeanLocalization.GetTranslationText("ItemsSpeech" + Mathf.Clamp((int)Mathf.Round(UnityEngine.Random.Range(0, textToDisplay.Count + 1)), 0, textToDisplay.Count - 1), "", null, true).Replace("\\n", "\n"));

        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        index++;

        // With 3 entries, clicks one and two show keys 1 and 2 and the third destroys the balloon;
        // a non-sequence balloon closes on its first click.
        if (textToDisplay.Count > index && isSequence)
        {
            textBox.text = ColorManager.Instance.ReplaceColorTags(LeanLocalization.GetTranslationText("ItemsSpeech" + index, "", null, true).Replace("\\n", "\n"));
        }
        else
        {
            Destroy(gameObject.transform.root.gameObject);
        }
    }
    /// <summary>
    /// Hides the parent object, not this one, and only when disableClickingInItem is set.
    /// </summary>
    public void TryDisableClickingInItem()
    {
        if (disableClickingInItem)
            gameObject.transform.parent.gameObject.SetActive(false);
    }
}
