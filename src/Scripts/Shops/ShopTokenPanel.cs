/*
 * Keeps the player's synergy tokens as (synergy, count) stacks, taken from
 * ShopData.Instance.Tokens in Start. RefreshTokens rebuilds one ShopTokenDisplay per stack after
 * every change. tokenDisplaysRef then matches tokenList index for index. AddTokens merges stacks
 * by synergy. TakeTokens reduces a stack or removes it. The rebuild also chains controller
 * navigation from the title through each display.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class ShopTokenPanel : MonoBehaviour
{
    public static ShopTokenPanel Instance;

    public List<(SynergyData, int)> tokenList = new List<(SynergyData, int)>();

    [SerializeField] private ShopTokenDisplay tokenDisplayPrefab;
    [SerializeField] private Selectable titleSelectable;
    [SerializeField] private Selectable finalSlectable;

    private readonly List<GameObject> tokenDisplaysRef = new List<GameObject>();
    
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        tokenList = ShopData.Instance.Tokens;
        RefreshTokens();
    }

    public GameObject GetFirstDisplay()
    {
        if (tokenDisplaysRef.Count <= 0) return null;
        return tokenDisplaysRef[0];
    }

    public void RefreshTokens()
    {
        // Destroys every child, not only token displays. Unity defers Destroy, so old children
        // linger until the end of the frame.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        tokenDisplaysRef.Clear();

        // The chain starts at the title, so the first display is reached by pressing down from the
        // title.
        Selectable last = titleSelectable;
        foreach ((SynergyData tokenData, int num) in tokenList)
        {
            ShopTokenDisplay token = Instantiate(tokenDisplayPrefab, transform);
            token.SetUp(tokenData, num);
            token.GetComponent<BounceOnTrigger>().AnimateBounce();

            tokenDisplaysRef.Add(token.gameObject);

            Selectable current = token.GetComponent<Selectable>();
            // Both sides are rewritten, so the Selectable on the prefab decides whether each
            // display can be reached.
            this.ConnectSelectables(last, current);

            last = current;
        }
    }

    void ConnectSelectables(Selectable last, Selectable current)
    {
        // A missing title or a display without a Selectable breaks the chain at that point.
        if (!last || !current) return;

        // Navigation is a struct, so it is copied, edited and assigned back. Editing the copy
        // alone would change nothing.
        var lastNav = last.navigation;
        var currNav = current.navigation;
        
        lastNav.selectOnDown = current;
        currNav.selectOnUp = last;
        // Down points to the final selectable for the last display. For every other display, the
        // next pass replaces it with the following display.
        currNav.selectOnDown = finalSlectable;
        currNav.selectOnLeft = titleSelectable;
        currNav.selectOnRight = finalSlectable;

        last.navigation = lastNav;
        current.navigation = currNav;
    }

    /// <summary>
    /// A synergy already present gets its count added; otherwise a new stack is appended. Repeats
    /// inside newTokens merge too, because each lookup sees earlier additions. The panel rebuilds
    /// once at the end.
    /// </summary>
    public void AddTokens(List<(SynergyData, int)> newTokens)
    {
        foreach ((SynergyData tokenData, int num) in newTokens)
        {
            int index = FindTokenDisplayIndex(tokenData);

            if (index == -1)
            {
                tokenList.Add((tokenData, num));
            }
            else
            {
                int value = tokenList[index].Item2;
                tokenList[index] = (tokenData, value + num);
            }
        }
        RefreshTokens();
    }

    /// <summary>
    /// Returns how many tokens were actually taken. Holding 3 and asking for 5 removes the stack
    /// and returns 3. Holding 5 and asking for 2 leaves 3 and returns 2. An unknown synergy returns
    /// 0 with no rebuild.
    /// </summary>
    public int TakeTokens((SynergyData, int) removedTokens)
    {
        int index = FindTokenDisplayIndex(removedTokens.Item1);
        if (index == -1) return 0;

        int numTokens = tokenList[index].Item2;
        SynergyData tokenData = tokenList[index].Item1;

        bool shouldRemoveDisplay = numTokens <= removedTokens.Item2;

        if (shouldRemoveDisplay)
        {
            tokenList.RemoveAt(index);
            RefreshTokens();
            return numTokens;
        }
        else
        {
            tokenList[index] = (tokenData, numTokens - removedTokens.Item2);
            RefreshTokens();
            return removedTokens.Item2;
        }
    }
    
    public int FindTokenDisplayIndex(SynergyData _target)
    {
        // Finds the first stack whose synergy compares equal with ==, or returns -1.
        return tokenList.FindIndex(a => a.Item1 == _target);
    }

    public GameObject GetTokenDisplayInIndex(int _index)
    {
        // Returns null for -1. Other indexes rely on the display list matching tokenList order
        // after the last rebuild.
        return _index == -1 ? null : tokenDisplaysRef[_index];
    }

    public List<(SynergyData, int)> GetSynergyList()
    {
        // Returns the live list, so changes made by callers change the panel's data without a
        // rebuild.
        return tokenList;
    }

    public GameObject GetTopMost()
    {
        // With no tokens shown, the title is the topmost element to select.
        if (tokenDisplaysRef.Count > 0) return tokenDisplaysRef[0];
        else return titleSelectable.gameObject;
    }
}
