/*
 * Builds the stat lines of a hero tooltip. The two SetupStatusValues overloads format either an
 * item's effects or an AttributeController's values into colour-tagged lines in statsText.
 * SetupStatusInTooltip then replaces any previously spawned rows with one statPrefab text per line
 * under statusList.
 */
using System;
using System.Collections.Generic;
using Heroes;
using Lean.Localization;
using TMPro;
using UnityEngine;

public class TooltipCellHero : TooltipCell
{
    [SerializeField] public List<string> statsText = new List<string>();
    [SerializeField] private GameObject statusList = null;
    
    [SerializeField] private List<GameObject> listOfStatus = new List<GameObject>();


    public void SetupStatusInTooltip()
    {
        ClenUpStatus();
        foreach(string txt in statsText)
        {
            GameObject txt2 = Instantiate(statPrefab, statusList.transform.position, Quaternion.identity, statusList.transform);
            txt2.GetComponent<TMP_Text>().text = txt;
            
            listOfStatus.Add( txt2 );
        }
    }

    public void ClenUpStatus()
    {
        foreach(GameObject text in listOfStatus)
        {
            Destroy(text);
        }

        listOfStatus.Clear();
    }



    public void SetupStatusValues(ItemData _item)
    {
        if(_item == false) return;

        foreach(ItemAux ia in _item.itemEffects)
        {
            string key = ia.Attribute.Key;
            string icon = TooltipManager.Instance.GetStatIcon(key);

            if(icon == "") continue;


            AttributeValue value = ia.Attribute.Value;
            List<string> valuesSet = new List<string>();
            // Flat is rounded to one decimal: 1.26 gives 12.6, then 13, then 1.3. Mult is rounded
            // to a whole percent, and parts that come out as 0 or 0% are dropped below.
            valuesSet.Add((Mathf.RoundToInt((value.Flat * 10f)) / 10f).ToString());
            valuesSet.Add(((Mathf.RoundToInt(value.Mult)).ToString() + "%"));

            foreach(string valueItem in valuesSet)
            {
                if(valueItem == "0" || valueItem == "0%") continue;


                string txt = "";
                // The first restriction chooses the prefix: a side (front, back, left, right)
                // reads as a position condition, and anything else as a synergy. Every restriction
                // is then listed, translated and coloured.
                if(WickedExtensions.IsEmpty(ia.Restrictions) == false)
                {
                    string itemPosition = ia.Restrictions[0];
                    if(itemPosition == "front" || itemPosition == "back" || itemPosition == "left" || itemPosition == "right")
                    {
                        txt += LeanLocalization.GetTranslationText("OnPosition", "", null, true) + " ";
                    }
                    else
                    {
                        txt += LeanLocalization.GetTranslationText("OnSynergy", "", null, true) + " ";
                    }

                    foreach(string restr in ia.Restrictions)
                    {
                        string restrChange = LeanLocalization.GetTranslationText(restr, "", null, true);
                        txt += string.Format("{0} ", new ColoredText(restrChange, ColorManager.Instance.GetKeyColor(restr)));
                    }
                }


                txt += icon;
                // A plus sign is shown unless the value already starts with a minus sign.
                txt += new ColoredText(valueItem.StartsWith("-") ? "" : "+", ColorManager.Instance.GetKeyColor(key));
                txt += new ColoredText(valueItem + " " + TooltipManager.Instance.GetStatName(key), ColorManager.Instance.GetKeyColor(key));

                if(ia.Group == ItemGroupType.Party) txt += " " + LeanLocalization.GetTranslationText("(PARTY)", "", null, true);


                statsText.Add(txt);
            }
        }
    }


    public void SetupStatusValues(AttributeController _att)
    {        
        // Works on a copy so the controller's own dictionary is not modified. Before
        // initialization the starting values are added too, and Dictionary.Add throws if one of
        // them repeats a current key.
        Dictionary<string, AttributeValue> valuesToSet = new Dictionary<string, AttributeValue>(_att.GetAttributeValues());
        if(_att.Initialized == false)
        {
            foreach(AttKeyValue keyV in _att.GetStartingKeyValues())
            {
                valuesToSet.Add(keyV.Key, keyV.Value);
            }
        }


        // j is the next insert position, so these lines go before any lines already in statsText
        // while keeping their own order.
        int j = 0;
        foreach(var item in valuesToSet)
        {
            string icon = TooltipManager.Instance.GetStatIcon(item.Key);
            if(icon == "") continue;
            
            if(item.Value.Flat == 0f && item.Value.Mult == 0f) continue;


            if(item.Value.Flat != 0f)
            {
                // Flat stats show the total Value floored to one decimal, so 12.37 gives 12.3; hp
                // is never shown below 5.
                float itemValue = item.Value.Value;
                if(item.Key == "hp") itemValue = Mathf.Max(itemValue, 5f);

                statsText.Insert(j, "");

                statsText[j] += icon + "<color=" + ColorManager.Instance.GetKeyHex(item.Key) + ">" + ( (Mathf.Floor(itemValue * 10) / 10).ToString() ) + "</color>";
                j++;
            }
            else if(item.Key != "ad" && item.Key != "ap")
            {
                // Multiplier-only stats show a floored percentage, except ad and ap, which are
                // skipped.
                statsText.Insert(j, "");

                statsText[j] += icon + "<color=" + ColorManager.Instance.GetKeyHex(item.Key) + ">" + ((Mathf.Floor(item.Value.Mult).ToString()) + "%</color>");
                j++;
            }
        }        
    }
}
