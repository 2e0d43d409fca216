/*
 * On Start, shows Application.version with every '-' and 'x' removed.
 */
using UnityEngine;
using TMPro;

public class VersionMenuNumber : MonoBehaviour
{
    [SerializeField] private TMP_Text text;
    void Start()
    {
        text.text = Application.version.Replace("-","").Replace("x", ""); ;
    }
}
