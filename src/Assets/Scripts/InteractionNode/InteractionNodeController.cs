/*
 * Runs one interaction node on the map. When performLoadExternalInfo is set, Start pulls a random
 * interaction, rebuilds the party in slot order and turns the matching triggers into per-slot
 * option texts, consequence texts and reward strings. The ShowText coroutine types the description
 * out. ChangeOption and MoveToNextOption move the highlight between options.
 * InteractionOptionSelected or OpenChest then locks in one choice, swaps the visible objects and
 * calls SetupLoot, which parses the chosen reward strings into gold, items, tokens and hero
 * changes, shows them at lootPositions, completes the node and saves. selectedOption and the
 * slot-indexed lists (nodeOptions, nodeDescriptionResults, lootOnChoice1-5, heroList,
 * partyCharacterSlots, nodeOptionContainers) are shared by all of these and assume the same slot
 * order 0 to 4.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Audio;
using BRAVETOR.Levels;
using BRAVETOR.Utilities;
using Lean.Localization;
using Synergies;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InteractionNodeController : MonoBehaviour
{
    /// <summary>
    /// Both lists are switched once, when a choice is locked in; hidden objects are deactivated and
    /// shown ones activated.
    /// </summary>
    [SerializeField] private List<GameObject> listToHide;
    [SerializeField] private List<GameObject> listToShow;
    /// <summary>
    /// When set, its sprite is replaced by spriteOnOpen on a choice. In OpenChest the open sound
    /// also plays only when this is set.
    /// </summary>
    [SerializeField] private Image spriteToChange;
    [SerializeField] private Sprite spriteOnOpen;

    /// <summary>
    /// Display positions for reward popups, indexed by a reward's position in the chosen loot list.
    /// GetGold, GetItemByStruct and GetHeroWithDataAndLevel index this list without a range check;
    /// GetToken checks it.
    /// </summary>
    [SerializeField] private List<GameObject> lootPositions;

    [SerializeField] private AudioClip chestOpenSound;
    [SerializeField] GameObject goldIncomePrefab;
    [SerializeField] GameObject itemIncomePrefab;
    [SerializeField] GameObject tokenIncomePrefab;
    [SerializeField] GameObject heroIncomePrefab;

    /// <summary>
    /// Used both inside a TextMeshPro color tag for the title and as an HTML color parsed for the
    /// subline tint.
    /// </summary>
    [SerializeField] string nodeNameColor;
    /// <summary>
    /// Forms the middle of every localization key built here, such as InteractionTitle_,
    /// InteractionDesc_, InteractionOption_ and InteractionConsequence_ followed by this name.
    /// </summary>
    [SerializeField] string nodeName;
    [SerializeField] string nodeDescription;
    [SerializeField] TMP_Text nodeNameContainer;
    [SerializeField] SpriteRenderer nodeSublineContainer;
    [SerializeField] TMP_Text nodeDescriptionContainer;
    /// <summary>
    /// One entry per slot. An empty string means the slot has no option: its hero is dimmed, its
    /// container hidden, and MoveToNextOption skips it.
    /// </summary>
    [SerializeField] private List<string> nodeOptions = new List<string>();
    /// <summary>
    /// Consequence text per slot, typed out after that slot's option is picked.
    /// </summary>
    [SerializeField] private List<string> nodeDescriptionResults = new List<string>();
    [SerializeField] private List<GameObject> nodeOptionContainers = new List<GameObject>();
    [SerializeField] private List<GameObject> partyCharacterSlots = new List<GameObject>();
    /// <summary>
    /// Reward strings for slot 0; lootOnChoice2 to lootOnChoice5 serve slots 1 to 4. Each string is
    /// a prefix followed by arguments, parsed in GiveLootFromList.
    /// </summary>
    [SerializeField] private List<string> lootOnChoice1 = new List<string>();
    [SerializeField] private List<string> lootOnChoice2 = new List<string>();
    [SerializeField] private List<string> lootOnChoice3 = new List<string>();
    [SerializeField] private List<string> lootOnChoice4 = new List<string>();
    [SerializeField] private List<string> lootOnChoice5 = new List<string>();
    /// <summary>
    /// Filled by FixOrder in slot order, not PartyData order. Entries can be null for empty party
    /// positions, and every access checks for that except the ones keyed by selectedOption.
    /// </summary>
    [SerializeField] private List<HeroDataRework> heroList = new List<HeroDataRework>();
    /// <summary>
    /// Indexed by hero level minus one, so levels 1 to 3 use entries 0 to 2; a level of 0 would
    /// index -1.
    /// </summary>
    [SerializeField] private List<Sprite> tiers = new List<Sprite>();
    [SerializeField] Color deactivatedTextColor;
    [SerializeField] Color deactivatedHeroColor;
    /// <summary>
    /// When false, the inspector values for name, options and loot are used unchanged and no party
    /// data is loaded.
    /// </summary>
    [SerializeField] private bool performLoadExternalInfo = false;

    /// <summary>
    /// Shared one-shot guard: whichever of InteractionOptionSelected and OpenChest runs first
    /// disables both.
    /// </summary>
    private bool pickedAnOption = false;
    /// <summary>
    /// Slot of the highlighted option. It also selects the loot list in SetupLoot and is the target
    /// of every "self" reward.
    /// </summary>
    private int selectedOption = 0;
    /// <summary>
    /// Typewriter state. forceRestartText makes a running ShowText start over. showingText stops a
    /// second coroutine from running. skipText removes the per-step delay.
    /// </summary>
    private string nodeDescriptionToShow;
    private bool forceRestartText = false;
    private bool showingText = false;
    private bool skipText = false;

    public void Start()
    {
        // Gives the child Canvas the Camera that FindObjectOfType returns, so the canvas has a
        // camera to render against.
        GetComponentInChildren<Canvas>().worldCamera = FindObjectOfType<Camera>();

        // Loading has to come before ShowHeroesThatHaveOptions, because the triggers rewrite
        // nodeOptions.
        if (performLoadExternalInfo)
        {
            OverrideNodeInfo();
        }

        ShowHeroesThatHaveOptions();
    }

    /// <summary>
    /// The flag stays set until the next ShowText run clears it at its start.
    /// </summary>
    public void SkipText()
    {
        skipText = true;
    }

    /// <summary>
    /// Uses one counter for partyCharacterSlots and nodeOptions, so nodeOptions needs at least as
    /// many entries as there are slots.
    /// </summary>
    private void ShowHeroesThatHaveOptions()
    {
        int index = 0;
        foreach (GameObject charSlot in partyCharacterSlots)
        {
            if (nodeOptions[index] != "")
            {
                // The fourth SpriteRenderer returned for the slot is tinted white when the slot
                // has an option, and deactivatedHeroColor otherwise.
                charSlot.GetComponentsInChildren<SpriteRenderer>()[3].color = Color.white;
            }
            else
            {
                charSlot.GetComponentsInChildren<SpriteRenderer>()[3].color = deactivatedHeroColor;
            }

            index++;
        }
    }

    /// <summary>
    /// If no interaction is returned, the method exits early and every serialized value stays as it
    /// was.
    /// </summary>
    private void LoadNodeData()
    {
        InteractionNodeValues newNodeData = InteractionNodeData.Instance.GetRandomNodeInteraction();
        if (newNodeData == null)
        {
            return;
        }
        
        nodeNameColor = newNodeData.nodeColor;
        // Drops the last character of the name before using it as a key; a name of length n keeps
        // n-1 characters, and an empty name makes Substring throw ArgumentOutOfRangeException.
        nodeName = newNodeData.nodeName.Substring(0, newNodeData.nodeName.Length-1);
        nodeDescription = ColorManager.Instance.ReplaceColorTags(LeanLocalization.GetTranslationText("InteractionDesc_" + nodeName));

        // Triggers are applied in list order, so a later trigger that lands on the same slot
        // overwrites the earlier option, consequence and loot.
        foreach (InteractionNodeTriggers trigger in newNodeData.triggers)
        {
            ApplyTriggerOnIndex(trigger);
        }
    }

    /// <summary>
    /// For each non-null hero in heroList, decides whether the trigger applies and which slot it
    /// writes to. The trigger text is read from its fourth character on (Substring(3)). That tail,
    /// stripped of spaces and lowercased, is compared with the hero's name, the hero's synergy
    /// names and a position word.
    /// </summary>
    private void ApplyTriggerOnIndex(InteractionNodeTriggers _trigger)
    {
        for (int i = 0; i < heroList.Count; i++)
        {
            int index = i;
            HeroDataRework hero = heroList[index];
            if (hero)
            {
                // When the trigger names the position of slot i, the target slot is replaced by
                // the trigger's own indexInList.
                if (CheckIfHeroIsInPosition(index, _trigger))
                {
                    index = _trigger.indexInList;
                }

                // A trigger whose text starts with "if-hero" matches every present hero, so each
                // of their slots receives the option.
                if (CheckIfIsHero(hero, _trigger)
                    || CheckIfHeroHaveSynergy(hero, _trigger)
                    || CheckIfHeroIsInPosition(index, _trigger)
                    || _trigger.trigger.StartsWith("if-hero"))
                {
                    // The key uses the raw tail, not the normalized one. For example, nodeName
                    // "Well" and trigger "if-center" give "InteractionOption_Well_center".
                    nodeOptions[index] = ColorManager.Instance.ReplaceColorTags(LeanLocalization.GetTranslationText("InteractionOption_" + nodeName + "_" + _trigger.trigger.Substring(3, _trigger.trigger.Length - 3)));
                    nodeDescriptionResults[index] = ColorManager.Instance.ReplaceColorTags(LeanLocalization.GetTranslationText("InteractionConsequence_" + nodeName + "_" + _trigger.trigger.Substring(3, _trigger.trigger.Length - 3)));

                    // Clearing first makes the trigger's rewards replace the slot's serialized
                    // loot instead of adding to it. A target slot outside 0 to 4 changes no loot
                    // list.
                    switch (index)
                    {
                        case 0:
                            lootOnChoice1.Clear();
                            break;
                        case 1:
                            lootOnChoice2.Clear();
                            break;
                        case 2:
                            lootOnChoice3.Clear();
                            break;
                        case 3:
                            lootOnChoice4.Clear();
                            break;
                        case 4:
                            lootOnChoice5.Clear();
                            break;
                    }

                    // Rewards are copied in order, and that order decides their display positions
                    // in GiveLootFromList.
                    foreach (string line in _trigger.rewards)
                    {   
                        switch (index)
                        {
                            case 0:
                                lootOnChoice1.Add(line);
                                break;
                            case 1:
                                lootOnChoice2.Add(line);
                                break;
                            case 2:
                                lootOnChoice3.Add(line);
                                break;
                            case 3:
                                lootOnChoice4.Add(line);
                                break;
                            case 4:
                                lootOnChoice5.Add(line);
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps slots 0 to 4 to the words center, front, right, back and left, and compares each with
    /// the normalized trigger tail. For example, "if-Front" matches slot 1. Any other slot returns
    /// false.
    /// </summary>
    private bool CheckIfHeroIsInPosition(int _index, InteractionNodeTriggers _trigger)
    {
        switch (_index)
        {
            case 0:
                if (_trigger.trigger.Substring(3, _trigger.trigger.Length - 3).Replace(" ", "").ToLower() == "center")
                {
                    return true;
                }
                break;
            case 1:
                if (_trigger.trigger.Substring(3, _trigger.trigger.Length - 3).Replace(" ", "").ToLower() == "front")
                {
                    return true;
                }
                break;
            case 2:
                if (_trigger.trigger.Substring(3, _trigger.trigger.Length - 3).Replace(" ", "").ToLower() == "right")
                {
                    return true;
                }
                break;
            case 3:
                if (_trigger.trigger.Substring(3, _trigger.trigger.Length - 3).Replace(" ", "").ToLower() == "back")
                {
                    return true;
                }
                break;
            case 4:
                if (_trigger.trigger.Substring(3, _trigger.trigger.Length - 3).Replace(" ", "").ToLower() == "left")
                {
                    return true;
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// True when any of the hero's synergy names equals the trigger tail, with both stripped of
    /// spaces and lowercased; for example, "Fire Mage" matches "if-firemage".
    /// </summary>
    private bool CheckIfHeroHaveSynergy(HeroDataRework _hero, InteractionNodeTriggers _trigger)
    {
        foreach (SynergyData synergy in _hero.HeroSynergies)
        {
            if (synergy.Name.Replace(" ", "").ToLower() == _trigger.trigger.Substring(3, _trigger.trigger.Length - 3).Replace(" ", "").ToLower())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same normalization as the synergy check, applied to the hero's name.
    /// </summary>
    private bool CheckIfIsHero(HeroDataRework _hero, InteractionNodeTriggers _trigger)
    {
        return _hero.Name.Replace(" ", "").ToLower() == _trigger.trigger.Substring(3, _trigger.trigger.Length-3).Replace(" ", "").ToLower();
    }

    /// <summary>
    /// Uses one counter for heroList and partyCharacterSlots. Each slot's fourth and sixth
    /// SpriteRenderers are cleared and the sixth is dimmed before a present hero fills them in.
    /// </summary>
    private void LoadPartyData()
    {
        int index = 0;
        foreach (HeroDataRework hero in heroList)
        {
            if (partyCharacterSlots[index])
            {
                partyCharacterSlots[index].GetComponentsInChildren<SpriteRenderer>()[3].sprite = null;
                partyCharacterSlots[index].GetComponentsInChildren<SpriteRenderer>()[5].sprite = null;
                partyCharacterSlots[index].GetComponentsInChildren<SpriteRenderer>()[5].color = deactivatedTextColor;
                if(hero)
                {
                    partyCharacterSlots[index].GetComponentsInChildren<SpriteRenderer>()[3].sprite = hero.Sprite;
                    // Needs the hero's level to be between 1 and tiers.Count.
                    partyCharacterSlots[index].GetComponentsInChildren<SpriteRenderer>()[5].sprite = tiers[hero.Level-1];
                    partyCharacterSlots[index].GetComponentsInChildren<SpriteRenderer>()[5].color = Color.white;
                }
                
            }
            index++;
        }
    }

    /// <summary>
    /// Appends the party in slot order: slot 0 gets party 4, slot 1 party 0, slot 2 party 3, slot 3
    /// party 2 and slot 4 party 1. heroList must be empty beforehand for its indexes to line up
    /// with the slots.
    /// </summary>
    private void FixOrder()
    {
        heroList.Add(PartyData.Instance.HeroesRework[4]);
        heroList.Add(PartyData.Instance.HeroesRework[0]);
        heroList.Add(PartyData.Instance.HeroesRework[3]);
        heroList.Add(PartyData.Instance.HeroesRework[2]);
        heroList.Add(PartyData.Instance.HeroesRework[1]);
    }

    /// <summary>
    /// Same mapping as FixOrder, from slot to PartyData position; for example, slot 2 gives party
    /// 3. Values outside 0 to 4 are returned unchanged.
    /// </summary>
    private int HeroListIndexToPartyDataIndex(int _value)
    {
        int newValue = _value;
        switch (_value)
        {
            case 0:
                newValue = 4;
                break;
            case 1:
                newValue = 0;
                break;
            case 2:
                newValue = 3;
                break;
            case 3:
                newValue = 2;
                break;
            case 4:
                newValue = 1;
                break;
        }

        return newValue;
    }

    /// <summary>
    /// Inverse of HeroListIndexToPartyDataIndex for 0 to 4; for example, party 4 gives slot 0, and
    /// that slot maps back to 4.
    /// </summary>
    private int PartyDataIndexToHeroListIndex(int _value)
    {
        int newValue = _value;
        switch (_value)
        {
            case 0:
                newValue = 1;
                break;
            case 1:
                newValue = 4;
                break;
            case 2:
                newValue = 3;
                break;
            case 3:
                newValue = 2;
                break;
            case 4:
                newValue = 0;
                break;
        }

        return newValue;
    }

    /// <summary>
    /// FixOrder and LoadPartyData must run before LoadNodeData, because trigger matching reads
    /// heroList.
    /// </summary>
    private void OverrideNodeInfo()
    {
        FixOrder();

        LoadPartyData();
        LoadNodeData();

        nodeNameContainer.text = "<color=" + nodeNameColor + ">" +
            LeanLocalization.GetTranslationText("InteractionTitle_"+nodeName) + "</color>";
        // If the color string does not parse, the subline keeps its existing color.
        if (ColorUtility.TryParseHtmlString(nodeNameColor, out Color color))
        {
            nodeSublineContainer.color = color;
        }

        // Turns literal backslash-n pairs from the localized text into real line breaks.
        nodeDescriptionToShow = nodeDescription.Replace("\\n", "\n");
        // Makes a ShowText that is already running restart with the new text. A coroutine started
        // fresh also sees the flag after its first step and restarts once.
        forceRestartText = true;
        StartCoroutine(ShowText());

        // Hides containers whose option is empty or whose slot has no hero, and relinks the
        // up/down navigation around them. For example, with 0 visible, 1 hidden and 2 visible, 0's
        // down becomes 1's down and that target's up becomes 0.
        int index = 0;
        Selectable firstSelectable = null;
        Selectable lastSelectable = null;
        foreach (string option in nodeOptions)
        {
            if (option != "" && heroList[index])
            {
                nodeOptionContainers[index].SetActive(true);
                nodeOptionContainers[index].GetComponentInChildren<TMP_Text>().text = option;
                lastSelectable = nodeOptionContainers[index].GetComponent<Selectable>();
                if (!firstSelectable)
                {
                    firstSelectable = lastSelectable;
                }
            }
            else
            {
                nodeOptionContainers[index].SetActive(false);
                // Relinking happens only once a visible option has been seen, so hidden options
                // before the first visible one stay in the chain.
                if (lastSelectable)
                {
                    Selectable current = nodeOptionContainers[index].GetComponent<Selectable>();

                    // Navigation is a struct, so it is copied, changed and assigned back for the
                    // change to take effect.
                    var val = lastSelectable.navigation;
                    val.selectOnDown = current.navigation.selectOnDown;
                    lastSelectable.navigation = val;
                    
                    if (current.navigation.selectOnDown)
                    {
                        val = current.navigation.selectOnDown.navigation;
                        val.selectOnUp = lastSelectable;
                        current.navigation.selectOnDown.navigation = val;
                    }
                }
            }

            index++;
        }

        // Highlights the option at selectedOption, which starts at 0.
        ChangeOption(selectedOption);
    }

    private IEnumerator ShowText()
    {
        // A second call exits at once and relies on forceRestartText to make the running instance
        // switch to the new text.
        if (showingText)
        {
            yield break;
        }

        int index = 0;

        string fullTag = "";
        bool colored = false;

        showingText = true;
        nodeDescriptionContainer.text = "";
        skipText = false;

        while (index < nodeDescriptionToShow.Length)
        {
            colored = false;

            fullTag = "";

            // A whole tag up to '>' is consumed in one step, so a partly written tag is never
            // placed in the text.
            if (nodeDescriptionToShow[index] == '<')
            {
                do
                {
                    fullTag += nodeDescriptionToShow[index].ToString();
                    index++;
                } while (index < nodeDescriptionToShow.Length && nodeDescriptionToShow[index-1] != '>');
                
                // colored is reset at the top of every step, so the closing tag is appended only
                // on the step that reads an opening color tag.
                if (fullTag.StartsWith("<color="))
                {
                    colored = true;
                }
                else if (fullTag.StartsWith("</color>"))
                {
                    colored = false;
                }
            }

            // Each dash moves the index by two, so the dash and the character after it appear in
            // the same step.
            while (index < nodeDescriptionToShow.Length && nodeDescriptionToShow[index] == '-')
            {
                index += 2;
            }

            nodeDescriptionContainer.text = nodeDescriptionToShow.Substring(0, index);
            if (colored)
            {
                nodeDescriptionContainer.text += "</color>";
            }

            if (!skipText)
            {
                // About fifty steps a second. While skipText is set the loop does not yield and
                // finishes within the current frame.
                yield return new WaitForSeconds(0.02f);
            }
            index++;

            // Restarting clears the visible text and the tag state and begins again at index 0
            // with whatever text is current.
            if (forceRestartText)
            {
                forceRestartText = false;
                index = 0;
                fullTag = "";
                colored = false;
                nodeDescriptionContainer.text = "";
            }
        }

        // Ends with the full string, so the last partial step never remains on screen.
        nodeDescriptionContainer.text = nodeDescriptionToShow;
        showingText = false;

    }

    public void InteractionOptionSelected()
    {
        if (pickedAnOption)
        {
            return;
        }

        pickedAnOption = true;

        int index = 0;
        // Tints the chosen slot's fourth and sixth SpriteRenderers white and dims every other
        // slot's.
        foreach (GameObject charSlot in partyCharacterSlots)
        {
            if (index == selectedOption)
            {
                charSlot.GetComponentsInChildren<SpriteRenderer>()[3].color = Color.white;
                charSlot.GetComponentsInChildren<SpriteRenderer>()[5].color = Color.white;
            }
            else
            {
                charSlot.GetComponentsInChildren<SpriteRenderer>()[3].color = deactivatedHeroColor;
                charSlot.GetComponentsInChildren<SpriteRenderer>()[5].color = deactivatedHeroColor;
            }

            index++;
        }

        foreach (GameObject go in listToHide)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in listToShow)
        {
            go.SetActive(true);
        }

        if (spriteToChange)
        {
            spriteToChange.sprite = spriteOnOpen;
        }
            
        // Unlike OpenChest, the sound plays here whether or not spriteToChange is set.
        SoundManager.Play(chestOpenSound, AudioVolumes.ShopVolume);

        // The consequence text must be in place before ShowText is started or restarted.
        nodeDescriptionToShow = nodeDescriptionResults[selectedOption].Replace("\\n", "\n");
        forceRestartText = true;
        StartCoroutine(ShowText());
        SetupLoot();
    }

    /// <summary>
    /// Walks forward from selectedOption past empty options, wrapping with modulo, and stops after
    /// at most four skips. For example, from 3 with options 4 and 0 empty, it tries 4, then 0, then
    /// 1, and selects 1.
    /// </summary>
    public void MoveToNextOption()
    {
        int loopCount = 1;
        while (nodeOptions[(selectedOption + loopCount) % nodeOptions.Count] == "" && loopCount < 5)
        {
            loopCount++;
        }
        selectedOption = (selectedOption+loopCount) % nodeOptions.Count;
        ChangeOption(selectedOption % nodeOptions.Count);
    }

    /// <summary>
    /// Does nothing when the container at _index is null. Otherwise it resets every container's
    /// look and then highlights the one at _index.
    /// </summary>
    public void ChangeOption(int _index)
    {
        if (nodeOptionContainers[_index])
        {
            foreach (GameObject option in nodeOptionContainers)
            {
                // GetComponentsInChildren lists the container's own Image first, so index 0 is the
                // root Image and the others are child Images.
                option.GetComponentsInChildren<Image>()[0].enabled = false;
                option.GetComponentsInChildren<Image>()[3].enabled = false;
                // Containers with text get the inactive style. Empty ones also lose their text,
                // which keeps hidden options blank.
                if (nodeOptions[nodeOptionContainers.IndexOf(option)] != "")
                {   
                    option.GetComponent<Image>().enabled = false;
                    option.GetComponentsInChildren<Image>()[2].enabled = true;
                    option.GetComponentInChildren<TMP_Text>().color = deactivatedTextColor;
                }
                else
                {
                    option.GetComponent<Image>().enabled = false;
                    option.GetComponentsInChildren<Image>()[2].enabled = false;
                    option.GetComponentInChildren<TMP_Text>().text = "";
                }
            }

            nodeOptionContainers[_index].GetComponent<Image>().enabled = true;
            nodeOptionContainers[_index].GetComponentsInChildren<Image>()[2].enabled = false;
            nodeOptionContainers[_index].GetComponentsInChildren<Image>()[3].enabled = true;
            nodeOptionContainers[_index].GetComponentInChildren<TMP_Text>().color = Color.white;
            selectedOption = _index;

            HighlightCharacterOfOption(_index);
        }
    }

    /// <summary>
    /// Clears the markers and dims the tier sprite on every slot first. The bounds check lets an
    /// option index with no matching slot leave all slots cleared.
    /// </summary>
    private void HighlightCharacterOfOption(int _index)
    {
        foreach (GameObject charSlot in partyCharacterSlots)
        {
            charSlot.GetComponentsInChildren<SpriteRenderer>()[1].enabled = false;
            charSlot.GetComponentsInChildren<SpriteRenderer>()[4].enabled = false;
            charSlot.GetComponentsInChildren<SpriteRenderer>()[5].color = deactivatedTextColor;
        }

        if (partyCharacterSlots.Count > _index && partyCharacterSlots[_index])
        {
            partyCharacterSlots[_index].GetComponentsInChildren<SpriteRenderer>()[1].enabled = true;
            partyCharacterSlots[_index].GetComponentsInChildren<SpriteRenderer>()[4].enabled = true;
            partyCharacterSlots[_index].GetComponentsInChildren<SpriteRenderer>()[5].color = Color.white;
        }
    }

    /// <summary>
    /// Gives the selected option's loot without typing any consequence text, under the same
    /// one-shot guard.
    /// </summary>
    public void OpenChest()
    {
        if (pickedAnOption)
        {
            return;
        }

        pickedAnOption = true;

        foreach (GameObject go in listToHide)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in listToShow)
        {
            go.SetActive(true);
        }
        
        if (spriteToChange)
        {
            spriteToChange.sprite = spriteOnOpen;
            SoundManager.Play(chestOpenSound, AudioVolumes.ShopVolume);
        }

        SetupLoot();
    }

    /// <summary>
    /// A selectedOption outside 0 to 4 gives no loot, but the node is still completed and saved.
    /// </summary>
    public void SetupLoot()
    {
        BRAVETOR.Utilities.HelperExtras.Shake(1f, 1f, 0.2f);
        switch (selectedOption)
        {
            case 0:
                GiveLootFromList(lootOnChoice1);
                break;
            case 1:
                GiveLootFromList(lootOnChoice2);
                break;
            case 2:
                GiveLootFromList(lootOnChoice3);
                break;
            case 3:
                GiveLootFromList(lootOnChoice4);
                break;
            case 4:
                GiveLootFromList(lootOnChoice5);
                break;
        }

        // Completion and saving come after every reward, so the saved state includes them.
        MapProgress.Instance.CompleteNode();
        WickedSaveManager.Instance.SaveAll();
    }

    /// <summary>
    /// index is the display position in lootPositions. Each string is tested against every prefix
    /// in turn rather than one exclusive branch. Rewards that show nothing decrement index to
    /// cancel the increment. For example, ["gold:50", "goldLoss:10", "itemid:7"] shows gold at
    /// position 0 and the item at position 1.
    /// </summary>
    private void GiveLootFromList(List<string> listOfLoot)
    {
        int index = 0;
        foreach (string loot in listOfLoot)
        {
            if (loot.StartsWith("gold:"))
            {
                GetGold(index, int.Parse(loot.Substring(5, loot.Length - 5)));
            }
            if (loot.StartsWith("itemid:"))
            {
                GetItemById(index, int.Parse(loot.Substring(7, loot.Length - 7)));
            }
            if (loot.StartsWith("itemrarity:"))
            {
                GetRandomItemOfTier(index, loot.Substring(11, loot.Length - 11));
            }
            // The argument is the text after the seven-character prefix without its last
            // character. It must still hold a quantity and a synergy name separated by a space,
            // which GetToken splits.
            if (loot.StartsWith("token:x"))
            {
                GetToken(index, loot.Substring(7, loot.Length - 8));
            }
            // Same trimming as tokens; GetHero then splits the rest into a level and a hero name.
            if (loot.StartsWith("hero:lv"))
            {
                GetHero(index, loot.Substring(7, loot.Length - 8));
            }
            if (loot.StartsWith("goldLoss:"))
            {
                LoseGold(loot.Substring(9, loot.Length - 9));
                index--;
            }
            if (loot.StartsWith("goldPool:"))
            {
                // The argument holds two integers separated by a space, used as the random range.
                GetRangeGold(index, loot.Substring(9, loot.Length - 9));
            }
            if (loot.StartsWith("heroGetTokens:"))
            {
                // GetHeroTokens returns the last position it used, so several tokens take
                // consecutive positions.
                index = GetHeroTokens(index, loot.Substring(14, loot.Length - 14));
            }
            if (loot.StartsWith("heroRemove:"))
            {
                RemoveHero(loot.Substring(11, loot.Length - 11));
                index--;
            }
            if (loot.StartsWith("heroLevelUp:"))
            {
                HeroLevelUp(loot.Substring(12, loot.Length - 12));
                index--;
            }
            if (loot.StartsWith("heroMaxLevelUp:"))
            {
                HeroMaxLevelUp(loot.Substring(15, loot.Length - 15));
                index--;
            }
            if (loot.StartsWith("duplicate:"))
            {
                // The argument also loses its final character, and TryDuplicate acts only when
                // what remains starts with "hero".
                TryDuplicate(index, loot.Substring(10, loot.Length - 11));
            }
            if (loot.StartsWith("itemwithlv:"))
            {
                // The argument is a space-separated list of item ids, chosen by the selected
                // hero's level.
                GetItemWithLv(index, loot.Substring(11, loot.Length - 11));
            }
            if (loot.StartsWith("itemrefined:"))
            {
                // The argument is an item id and a refine count separated by an "x".
                GetItemRefined(index, loot.Substring(12, loot.Length - 12));
            }
            index++;
        }
    }

    /// <summary>
    /// Pairs slots 1 and 3, and 2 and 4. Slot 0, the center, has no opposite and gives -1.
    /// </summary>
    private int GetOppositeIndex()
    {
        switch (selectedOption)
        {
            case 4:
                return 2;
            case 2:
                return 4;
            case 1:
                return 3;
            case 3:
                return 1;
        }

        return -1;
    }

    /// <summary>
    /// The target is the selected slot for "self"; otherwise the argument is parsed as a slot
    /// number in heroList order and converted to a PartyData position. The level becomes 3 and the
    /// slot shows tiers[2].
    /// </summary>
    private void HeroMaxLevelUp(string _hero)
    {
        int index = selectedOption;
        if (!_hero.Replace(" ", "").ToLower().StartsWith("self"))
        {
            index = int.Parse(_hero.Substring(0, _hero.Length));
        }

        PartyData.Instance.HeroesRework[HeroListIndexToPartyDataIndex(index)].Level = 3;
        partyCharacterSlots[index].GetComponentsInChildren<SpriteRenderer>()[4].sprite = tiers[2];
        AchievementManager.Instance.TriggerHeroLevelUp(PartyData.Instance.HeroesRework[HeroListIndexToPartyDataIndex(index)]);
    }

    /// <summary>
    /// The level goes up by one, clamped to 3; level 2 becomes 3 and level 3 stays 3. The tier
    /// sprite is then read from the new level.
    /// </summary>
    private void HeroLevelUp(string _hero)
    {
        int index = selectedOption;
        if (!_hero.Replace(" ", "").ToLower().StartsWith("self"))
        {
            index = int.Parse(_hero.Substring(0, _hero.Length));
        }

        PartyData.Instance.HeroesRework[HeroListIndexToPartyDataIndex(index)].Level = Mathf.Clamp(PartyData.Instance.HeroesRework[HeroListIndexToPartyDataIndex(index)].Level+1, 0, 3);
        partyCharacterSlots[index].GetComponentsInChildren<SpriteRenderer>()[4].sprite = tiers[PartyData.Instance.HeroesRework[HeroListIndexToPartyDataIndex(index)].Level-1];
        AchievementManager.Instance.TriggerHeroLevelUp(PartyData.Instance.HeroesRework[HeroListIndexToPartyDataIndex(index)]);
    }

    /// <summary>
    /// The target is "self", "opposite" or a slot number. An opposite of -1, when the center slot
    /// is selected, skips the removal, as does an empty party position.
    /// </summary>
    private void RemoveHero(string _hero)
    {
        int index = selectedOption;
        if (!_hero.Replace(" ", "").ToLower().StartsWith("self"))
        {
            if (_hero.Replace(" ", "").ToLower().StartsWith("opposite"))
            {
                index = GetOppositeIndex();
            }
            else
            {
                index = int.Parse(_hero.Substring(0, _hero.Length));
            }
        }

        if (index != -1 && PartyData.Instance.HeroesRework[HeroListIndexToPartyDataIndex(index)])
        {
            foreach (ItemData item in PartyData.Instance.HeroesRework[HeroListIndexToPartyDataIndex(index)].Items)
            {
                if (item)
                {
                    // Index -1 puts the hero's items into the bag without showing a reward popup.
                    GetItemByStruct(-1, item);
                }
            }
            // Synergies are removed before Destroy, while the hero object is still whole.
            SynergyManager.Instance.RemoveHero(PartyData.Instance.HeroesRework[HeroListIndexToPartyDataIndex(index)]);
            Destroy(PartyData.Instance.HeroesRework[HeroListIndexToPartyDataIndex(index)]);
            // Unity's Destroy takes effect at the end of the frame, so the position is nulled to
            // empty it right away.
            PartyData.Instance.HeroesRework[HeroListIndexToPartyDataIndex(index)] = null;
            partyCharacterSlots[index].GetComponentsInChildren<SpriteRenderer>()[2].enabled = false;
            partyCharacterSlots[index].GetComponentsInChildren<SpriteRenderer>()[4].enabled = false;
            partyCharacterSlots[index].GetComponentsInChildren<SpriteRenderer>()[4].color = deactivatedTextColor;
        }
    }

    /// <summary>
    /// Picks the hero: heroList[selectedOption] for "self", the opposite slot for "opposite" (or
    /// none if there is none), or otherwise a hero looked up by name in HeroDataManager. Each
    /// synergy gives Level*2 tokens, shown at consecutive positions. For example, from _index 1, a
    /// level-2 hero with three synergies shows three tokens of 4 at positions 1 to 3 and returns 3.
    /// With no hero, or no synergies, it returns _index-1.
    /// </summary>
    private int GetHeroTokens(int _index, string _hero)
    {
        HeroDataRework hero = heroList[selectedOption];
        if (!_hero.Replace(" ", "").ToLower().StartsWith("self"))
        {
            if (_hero.Replace(" ", "").ToLower().StartsWith("opposite"))
            {
                if (GetOppositeIndex() != -1)
                {
                    hero = heroList[GetOppositeIndex()];
                }
                else
                {
                    hero = null;
                }
            }
            else
            {
                hero = HeroDataManager.Instance.GetHeroByName(_hero.Substring(0, _hero.Length));
            }
        }

        int loopCount = 0;
        if (hero)
        {
            foreach (SynergyData synergy in hero.HeroSynergies)
            {
                GetToken(_index + loopCount, (hero.Level * 2).ToString() + " " + synergy.Name.Replace(" ", "").ToLower());
                loopCount++;
            }

            loopCount--;
        }
        else
        {
            _index--;
        }

        return _index+loopCount;
    }

    private void GetRangeGold(int _index, string _quantity)
    {
        string[] quantityValues = _quantity.Split(" ");
        // Unity's integer Random.Range leaves out its maximum, so "10 20" gives 10 to 19. The
        // float cast and the rounding leave that integer unchanged.
        GetGold(_index, (int)Mathf.Round((float)Random.Range(int.Parse(quantityValues[0]), int.Parse(quantityValues[1]))));
    }

    private void LoseGold(string _quantity)
    {
        // Gold is not lost when the CreativeMode PlayerPrefs value is 1.
        if (PlayerPrefs.GetInt("CreativeMode") == 1)
        {
            return;
        }

        if (_quantity.StartsWith("all"))
        {
            ShopData.Instance.Gold = 0;
        }
        else
        {
            int quantity = int.Parse(_quantity);
            // The balance never goes below zero; with 30 gold, losing 50 leaves 0.
            if (ShopData.Instance.Gold > quantity)
            {
                ShopData.Instance.Gold -= quantity;
            }
            else
            {
                ShopData.Instance.Gold = 0;
            }
        }
    }

    private void GetHero(int _index, string _heroName)
    {
        // The argument is a level and then a hero name, separated by a space.
        string[] heroNameAndLevel = _heroName.Split(" ");
        HeroDataRework hero = HeroDataManager.Instance.GetHeroByName(heroNameAndLevel[1].Substring(0, heroNameAndLevel[1].Length));
        GetHeroWithDataAndLevel(_index, hero, int.Parse(heroNameAndLevel[0]));
    }

    private void TryDuplicate(int _index, string _duplicationTarget)
    {
        if (!_duplicationTarget.StartsWith("hero"))
        {
            return;
        }

        // Adds a fresh copy of the selected hero's template, looked up by ID, at the selected
        // hero's current level.
        GetHeroWithDataAndLevel(_index, HeroDataManager.Instance.GetHeroByID(heroList[selectedOption].ID),
            heroList[selectedOption].Level);
    }

    /// <summary>
    /// With a free party position, the method instantiates the hero under HeroHolder, stores it in
    /// that position, shows a popup at _index and fills the slot found through
    /// PartyDataIndexToHeroListIndex. With a full party, each synergy instead gives _level tokens,
    /// shown at consecutive positions from _index.
    /// </summary>
    private void GetHeroWithDataAndLevel(int _index, HeroDataRework _heroData, int _level)
    {
        int heroPos = PartyData.Instance.GetEmptyHeroPosition();
        if (heroPos != -1)
        {
            HeroDataRework heroAdded = Instantiate(_heroData, PartyData.Instance.HeroHolder);
            PartyData.Instance.HeroesRework[heroPos] = heroAdded;
            heroAdded.Level = _level;
            // Synergies are registered using the template passed in, not the new instance.
            SynergyManager.Instance.AddHero(_heroData);
            heroAdded.GetComponent<TooltipAttributeOperator>().EnterParty(false);


            GameObject lootPos = lootPositions[_index];
            EndCombatHudHeroIncome heroIncome = Instantiate(heroIncomePrefab, lootPos.transform.position, Quaternion.identity).GetComponent<EndCombatHudHeroIncome>();
            heroIncome.gameObject.transform.SetParent(lootPos.transform);
            heroIncome.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            heroIncome.SetHeroName(LeanLocalization.GetTranslationText(heroAdded.Name.ToLower().Replace(" ", "")));
            heroIncome.SwapHeroSprite(heroAdded.Sprite);
            heroIncome.SetHeroLevel(heroAdded.Level.ToString());

            SpriteRenderer[] spriteRenderers = partyCharacterSlots[PartyDataIndexToHeroListIndex(heroPos)].GetComponentsInChildren<SpriteRenderer>();
            spriteRenderers[2].sprite = heroAdded.Sprite;
            spriteRenderers[4].sprite = tiers[_level - 1];
            spriteRenderers[4].color = deactivatedHeroColor;
        }
        else
        {
            foreach (SynergyData synergy in _heroData.HeroSynergies)
            {
                GetToken(_index++, _level.ToString() + " " + synergy.Name.Replace(" ", "").ToLower());
            }
        }
    }

    private void GetToken(int _index, string _tokenName)
    {
        // The argument is a quantity and a synergy name separated by a space, such as "4 fire".
        // The tokens are added even when there is no display position for them.
        string[] quantityAndColor = _tokenName.Split(" ");
        List<(SynergyData, int)> newToken = new List<(SynergyData, int)>();
        SynergyData synergy = SynergyManager.Instance.GetSynergyDataByName(quantityAndColor[1].Substring(0, quantityAndColor[1].Length));
        newToken.Add((synergy, int.Parse(quantityAndColor[0])));

        ShopTokenPanel.Instance.AddTokens(newToken);

        if (_index < lootPositions.Count && lootPositions[_index])
        {
            GameObject lootPos = lootPositions[_index];
            EndCombatHudTokenIncome tokenIncome = Instantiate(tokenIncomePrefab, lootPos.transform.position, Quaternion.identity).GetComponent<EndCombatHudTokenIncome>();
            tokenIncome.gameObject.transform.SetParent(lootPos.transform);
            tokenIncome.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            tokenIncome.SetSpriteColor(synergy.Color);
            tokenIncome.SwapTokenSprite(synergy.Sprite);
            tokenIncome.SetTokenName(synergy.Name);
            // The total is read after AddTokens, so it shows the new count.
            tokenIncome.SetTokenTotal((ShopTokenPanel.Instance.tokenList[ShopTokenPanel.Instance.FindTokenDisplayIndex(synergy)].Item2));
            tokenIncome.SetSpriteScale(1.5f);
            tokenIncome.SetTokenIncome(int.Parse(quantityAndColor[0]));
        }
    }

    private void GetGold(int _index, int _amount)
    {
        GameObject lootPos = lootPositions[_index];
        EndCombatHudGoldIncome newLootContainer = Instantiate(goldIncomePrefab, lootPos.transform.position, Quaternion.identity).GetComponent<EndCombatHudGoldIncome>();
        newLootContainer.gameObject.transform.SetParent(lootPos.transform);
        newLootContainer.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        newLootContainer.SetSource(LeanLocalization.GetTranslationText("Level Gold"));
        newLootContainer.SetGold(_amount);
        if (ShopData.Instance)
        {
            // The total is computed before the addition, so it matches the balance afterwards;
            // with 120 gold and 30 gained, it shows 150. Without a ShopData, the popup appears but
            // no gold is added.
            newLootContainer.SetGoldTotal(ShopData.Instance.Gold + _amount);
            ShopData.Instance.Gold += _amount;
        }
    }

    private void GetItemById(int _index, int _itemId)
    {
        // The copy is parented under the bag's ItemHolder before being handed to GetItemByStruct.
        ItemData newItem = Instantiate(ItemManager.Instance.GetItem(_itemId), BagData.Instance.ItemHolder);
        AchievementManager.Instance.TriggerGotItemInInteractionNode("Item" + _itemId);

        GetItemByStruct(_index, newItem);
    }

    private void GetItemByIdAndRefine(int _index, int _itemId, int _refine)
    {
        ItemData newItem = Instantiate(ItemManager.Instance.GetItem(_itemId), BagData.Instance.ItemHolder);
        newItem.TryGetComponent<RefineController>(out RefineController _refineController);
        // Refines the item _refine times when it has a RefineController; without one, the loop
        // does nothing.
        for (int i = 0; i < _refine; i++)
        {
            _refineController?.RefineItem(false, false);
        }
        AchievementManager.Instance.TriggerGotItemInInteractionNode("Item" + _itemId);

        GetItemByStruct(_index, newItem);
    }

    private void GetItemWithLv(int _index, string _itemText)
    {
        string[] itemOptions = _itemText.Split(" ");

        // With "10 11 12" and a selected hero at level 2, item 11 is given.
        GetItemById(_index, int.Parse(itemOptions[heroList[selectedOption].Level-1]));
    }

    private void GetItemRefined(int _index, string _itemText)
    {
        // For example, "15x2" gives item 15 refined twice.
        string[] itemTextPair = _itemText.Split("x");

        GetItemByIdAndRefine(_index, int.Parse(itemTextPair[0]), int.Parse(itemTextPair[1]));
    }

    private void GetRandomItemOfTier(int _index, string _itemTier)
    {
        ItemData newItem = Instantiate(ItemManager.Instance.GetRandomOfTier(_itemTier), BagData.Instance.ItemHolder);
        GetItemByStruct(_index, newItem);
    }

    private void GetItemByStruct(int _index, ItemData _item)
    {
        string rarity = _item.Rarity;
        // A popup appears only when the bag accepts the item and _index is not -1.
        if (ItemManager.Instance.PutItemInBag(_item))
        {
            if (_index != -1)
            {
                GameObject lootPos = lootPositions[_index];
                EndCombatHudItemIncome itemIncome = Instantiate(itemIncomePrefab, lootPos.transform.position, Quaternion.identity).GetComponent<EndCombatHudItemIncome>();
                itemIncome.gameObject.transform.SetParent(lootPos.transform);
                itemIncome.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                itemIncome.colorCode =
                    "#" + ColorUtility.ToHtmlStringRGB(ItemManager.Instance.RarityStringToColor(rarity));
                itemIncome.SetItemData(_item);
                string refineText = "";
                // A refine of 2 adds " +2" to the localized item name.
                if (_item.Refine > 0)
                {
                    refineText = " +" + _item.Refine;
                }

                itemIncome.SetName(LeanLocalization.GetTranslationText("itemTitle_" + _item.Name) + refineText);
                itemIncome.SwapItemSprite(
                    _item.Sprite,
                    ItemManager.Instance.RarityStringToSpriteBorder(rarity));
            }
        }
    }
}
