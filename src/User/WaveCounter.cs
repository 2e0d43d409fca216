/*
 * Draws a row of wave nodes: completed waves use the sprite for the combat type and the remaining
 * waves use the pending sprite. It also sets a localized label for the combat type. Start tells
 * the ProgressManager that a level has begun.
 */
using Lean.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WaveCounter : MonoBehaviour
{
    [SerializeField] private Image nodePrefab;
    [SerializeField] private Sprite[] nodeImages;
    [SerializeField] private Transform nodeParent;
    [SerializeField] private TMP_Text nodeTypeText;
    [SerializeField] private string[] difficultyKey;

    private void Start()
    {
        ProgressManager.Instance.StartLevel();
    }

    public void SetWave(int current, int max, CombatDifficulties difficulty)
    {
        Sprite image;
        // Removes the nodes from the previous call. Destroy takes effect at the end of the frame,
        // so the old children still exist while the new ones are added.
        foreach (Transform child in nodeParent)
        {
            Destroy(child.gameObject);       
        }
        // Sprite slots: 1 normal, 2 elite, 3 boss, 4 event, with 0 reserved for pending waves.
        // Label keys: 0 normal, 1 elite, 2 boss, 3 event. Only the default branch checks
        // nodeTypeText for null.
        switch (difficulty)
        {
            case CombatDifficulties.Elite:
            case CombatDifficulties.Elite2:
            case CombatDifficulties.Elite3:
                image = nodeImages[2];
                nodeTypeText.text = LeanLocalization.GetTranslationText(difficultyKey[1]);
                break;

            case CombatDifficulties.Boss:
                image = nodeImages[3];
                nodeTypeText.text = LeanLocalization.GetTranslationText(difficultyKey[2]);
                break;

            case CombatDifficulties.Event:
            case CombatDifficulties.Event2:
                image = nodeImages[4];
                nodeTypeText.text = LeanLocalization.GetTranslationText(difficultyKey[3]);
                break;

            default:
                image = nodeImages[1];
                if(nodeTypeText) nodeTypeText.text = LeanLocalization.GetTranslationText(difficultyKey[0]);
                break;
        }
        
        // Example: current 2 and max 5 give two typed nodes followed by three pending ones. If
        // current exceeds max, only the current nodes are drawn.
        for(int i = 0; i < current; i++)
        {
            Image node = Instantiate(nodePrefab, nodeParent);
            node.sprite = image;
            node.gameObject.SetActive(true);
        }
        for (int i = current; i < max; i++)
        {
            Image node = Instantiate(nodePrefab, nodeParent);
            node.sprite = nodeImages[0];
            node.gameObject.SetActive(true);
        }
    }
}
