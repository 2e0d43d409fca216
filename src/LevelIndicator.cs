/*
 * Builds the localized progress label at start: a loop prefix after the first loop, then a level
 * count shifted by the loop, or the boss label.
 */
using UnityEngine;
using TMPro;
using Lean.Localization;

public class LevelIndicator : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textBox;
    int bossLayer;

    // Start is called before the first frame update
    void Start()
    {
        textBox.text = "";

        if(MapGlobalInfo.currentLoop > 0){
            textBox.text += LeanLocalization.GetTranslationText("LevelIndicatorLoop") + " " + MapGlobalInfo.currentLoop.ToString() + " - ";
        }

        // Loop 0 has no offset and loop n adds 10·n. For example, loop 2 gives 20, so actualLayer
        // 3 with maxLayer 10 shows 24/30.
        int offset = MapGlobalInfo.currentLoop == 0 ? 0 : 10 + (MapGlobalInfo.currentLoop-1) * 10;
        bossLayer = MapGlobalInfo.maxLayer;

        // On maxLayer itself the count reads 0/maxLayer with no offset. The layer just before it
        // shows the Boss label instead.
        if(MapGlobalInfo.actualLayer == bossLayer){
            textBox.text += LeanLocalization.GetTranslationText("Level") + " 0/" + (bossLayer).ToString();
        }else{
            if(MapGlobalInfo.actualLayer != bossLayer-1)
                textBox.text += LeanLocalization.GetTranslationText("Level") + " " + (MapGlobalInfo.actualLayer+1 + offset).ToString() + "/" + (bossLayer + offset).ToString();
            else{
                textBox.text += LeanLocalization.GetTranslationText("Boss");
            }
        }
    }
}
