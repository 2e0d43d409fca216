/*
 * Holds one option of an interaction node: its trigger tag, display texts and reward lines, read
 * from the node's text starting at the line after the trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteractionNodeTriggers : MonoBehaviour
{
    public string trigger;
    public List<string> rewards = new List<string>();
    public string optionDescription;
    public string optionConsequence;
    /// <summary>
    /// Position of this option in its node's triggers list, taken from the list count before it was
    /// added.
    /// </summary>
    public int indexInList;

    public void LoadTrigger(int _indexStart, string[] _lines, int _personalIndex)
    {
        indexInList = _personalIndex;

        // Reads until the first line that is empty, shorter than two characters, or if- plus
        // exactly one character; setting i to _lines.Length ends the loop there.
        for (int i = _indexStart; i < _lines.Length; i++)
        {
            if (_lines[i].StartsWith("optionDescription:"))
            {
                optionDescription = InteractionNodeData.Instance.GetOtherPartOfCommand(_lines[i], "optionDescription:", optionDescription);
                optionDescription = optionDescription.Replace(@"\n", "\n");
                optionDescription = ColorManager.Instance.ReplaceColorTags(optionDescription);
            }
            if (_lines[i].StartsWith("optionConsequence:"))
            {
                optionConsequence = InteractionNodeData.Instance.GetOtherPartOfCommand(_lines[i], "optionConsequence:", optionConsequence);
                optionConsequence = optionConsequence.Replace(@"\n", "\n");
                optionConsequence = ColorManager.Instance.ReplaceColorTags(optionConsequence);
            }
            // Lines that are neither option texts nor terminators become reward strings, with
            // literal backslash-n turned into real line breaks.
            if (!InteractionNodeData.Instance.CheckIfIsTrigger("if-", i, _lines) && _lines[i] != "" && _lines[i] != "\n" && _lines[i].Length >= 2)
            {
                // This is a list of our rewards
                if (_lines[i].StartsWith("optionDescription:") || _lines[i].StartsWith("optionConsequence:"))
                {
                }
                else
                {
                    rewards.Add(_lines[i].Replace(@"\n", "\n"));
                }
            }
            else
            {
                i = _lines.Length;
            }
        }
    }
}
