/*
 * Holds global state for mythic deity selection. TotalDeities counts the available slots,
 * SelectedDeities is the chosen order, and CanSwap gates a single change to the selection. Changes
 * are broadcast through the three events. The two freebie flags grant one extra swap the first
 * time synergy reaches 1 or 2. Reset restores the defaults, and the Savable region round-trips all
 * five values through JSON.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;

public static class MythicData
{
    public static int TotalDeities = 0;
    private static bool canSwap = true;
    /// <summary>
    /// The setter always raises OnChangeCanSwap, even when the value is unchanged.
    /// </summary>
    public static bool CanSwap { get => canSwap; set { canSwap = value; OnChangeCanSwap?.Invoke(canSwap); } }
    public static List<int> SelectedDeities = new List<int>();
    public static bool FirstTierFreebie = true;
    public static bool SecondTierFreebie = true;

    public static System.Action<List<int>> OnSelectedDeitiesChanged;
    public static System.Action<int> OnTotalDeitiesChanged;
    public static System.Action<bool> OnChangeCanSwap;

    public static void DEBUGPrint()
    {
        Debug.Log("TotalDeities " + TotalDeities);
        Debug.Log("CanSwap " + CanSwap);

        string aux = "";
        SelectedDeities.ForEach(x => aux += x + " ");

        Debug.Log("SelectedDeities " + aux);
        Debug.Log("FirstTierFreebie " + FirstTierFreebie);
        Debug.Log("SecondTierFreebie " + SecondTierFreebie);
    }

    public static void UpdateTotalDeities(int synergyAmount)
    {
        // Example: synergy 2 plus an altar value of 1 gives 3 slots.
        TotalDeities = synergyAmount + PlayerPrefs.GetInt("DeityAltar", 0);
        OnTotalDeitiesChanged?.Invoke(TotalDeities);

        // Each tier's freebie is consumed once. Synergy 2 checks only the second tier's flag, so
        // it never uses the first tier's freebie.
        if (synergyAmount == 2 && SecondTierFreebie)
        {
            CanSwap = true;
            SecondTierFreebie = false;
        }
        else if (synergyAmount == 1 && FirstTierFreebie)
        {
            CanSwap = true;
            FirstTierFreebie = false;
        }
    }

    public static List<int> GetActiveDeities()
    {
        // Returns only as many as the slots allow: [4,7,2] with 2 slots gives [4,7].
        return SelectedDeities.GetRange(0, Mathf.Min(SelectedDeities.Count, TotalDeities));
    }

    public static void SetActiveDeities(List<int> newDeities)
    {
        // Each accepted change uses up the swap until a freebie, Reset or a load grants another.
        if (!CanSwap) return;

        CanSwap = false;

        SelectedDeities = new List<int>(newDeities);
        OnSelectedDeitiesChanged?.Invoke(GetActiveDeities());
    }

    public static void Reset()
    {
        TotalDeities = PlayerPrefs.GetInt("DeityAltar", 0);
        CanSwap = true;
        FirstTierFreebie = true;
        SecondTierFreebie = true;
        SelectedDeities = new List<int>();
    }

    #region Savable
    public static string GetSaveKey()
    {
        return "MythicProgress";
    }

    /// <summary>
    /// Keys missing from the data leave the current values as they are; CanSwap is set through its
    /// property, so loading also raises OnChangeCanSwap.
    /// </summary>
    public static void LoadSavableData(JObject data)
    {
        if (data.TryGetValue("TotalDeities", out var totalDeities))
        {
            TotalDeities = (int)totalDeities;
        }

        if (data.TryGetValue("CanSwap", out var canSwap))
        {
            CanSwap = (bool)canSwap;
        }

        if (data.TryGetValue("FirstTierFreebie", out var firstTierFreebie))
        {
            FirstTierFreebie = (bool)firstTierFreebie;
        }

        if (data.TryGetValue("SecondTierFreebie", out var secondTierFreebie))
        {
            SecondTierFreebie = (bool)secondTierFreebie;
        }

        if (data.TryGetValue("SelectedDeities", out var selectedDeities))
        {
            SelectedDeities = selectedDeities.ToObject<List<int>>();
        }
    }

    public static JObject GetSavableData()
    {
        var json = new JObject();

        json.Add("TotalDeities", TotalDeities);
        json.Add("CanSwap", CanSwap);
        json.Add("FirstTierFreebie", FirstTierFreebie);
        json.Add("SecondTierFreebie", SecondTierFreebie);
        json.Add("SelectedDeities", new JArray(SelectedDeities));

        return json;
    }
    #endregion
}
