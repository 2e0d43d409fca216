/*
 * Holds the run-wide Dreek progress in static fields: round scores, accumulated totals, perfect
 * flags, node count, the last two round results, and the current and previous bless entries for
 * each side. Combat results arrive through ScorePoint. SetUp starts a fresh run, and SetUpNext
 * rolls to the next round, drawing bless entries without repeats until a pool runs out. The scene
 * component holds the serialized bless lists, reached through the static Instance. It also
 * registers with WickedSaveManager, so the statics are saved as one JSON object and restored two
 * frames after Start.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace WickedCustomScripts;

public class DreekProgressController : MonoBehaviour, IWickedSaveable
{
    /// <summary>
    /// Each slot is -1 until decided, 0 for a tied round, 1 when red scored more and 2 when blue
    /// did.
    /// </summary>
    public static (int current, int previous) ScoreResult = (-1, -1);
    public static int LastWin = -1;

    public static int RedScore { get; private set; }
    public static int BlueScore { get; private set; }
    public static int RedScoreAccumulated { get; private set; }
    public static int BlueScoreAccumulated { get; private set; }
    public static int NeitherScoreAccumulated { get; private set; }
    /// <summary>
    /// ResetData sets these flags to true, and any combat not won by that side clears its flag, so
    /// a flag stays true only while every scored combat favoured that side.
    /// </summary>
    public static bool RedScorePerfect { get; private set; }
    public static bool BlueScorePerfect { get; private set; }
    public static bool NeitherScorePerfect { get; private set; }

    public static int NodesMoved;
    
    /// <summary>
    /// ScorePoint writes a round result only once NodesMoved has reached this count.
    /// </summary>
    private static int minNodes = 3;
    
    [SerializeField] private int debugScorecurrent = -1;
    [SerializeField] private int debugScoreprevious = -1;
    
    [SerializeField] private List<DreekBlessData> redSkills = new List<DreekBlessData>();
    [SerializeField] private List<DreekBlessData> blueSkills = new List<DreekBlessData>();
    
    /// <summary>
    /// Pools of bless indices not yet drawn; each drawn index is removed.
    /// </summary>
    private static List<int> possibleRed = new List<int>(), possibleBlue = new List<int>();
    private static (int current, int previous) selectedRed = (-1, -1), selectedBlue = (-1, -1);
    /// <summary>
    /// initialized stops SetUp from resetting a run already in progress; currentRoundOver is only
    /// reset, saved and loaded here.
    /// </summary>
    private static bool currentRoundOver, initialized;
    
    public static bool IsOverMinimum => NodesMoved >= minNodes;
    /// <summary>
    /// Goes negative past the minimum, e.g. 5 nodes gives -2.
    /// </summary>
    public static int RoundsToMin => minNodes - NodesMoved;
    
    private static DreekProgressController Instance;
    
    private void Awake()
    {
        Instance = this;
        // With a debug score set, Awake calls SetUp itself and Start skips loading the save.
        if (debugScorecurrent == -1) 
            return;
        
        ScoreResult = (debugScorecurrent, debugScoreprevious);
        SetUp();
    }

    private IEnumerator Start()
    {
        if (debugScorecurrent != -1)
            yield break;
        
        yield return null;
        yield return null;
        LoadAndRegister();
    }
    
    /// <summary>
    /// Returns every static to a fresh-run state, including both pools and MythicData; LastWin and
    /// Instance are left as they are.
    /// </summary>
    public static void ResetData()
    {
        initialized = false;
        currentRoundOver = false;
        RedScore = 0;
        BlueScore = 0;
        RedScoreAccumulated = 0;
        BlueScoreAccumulated = 0;
        NeitherScoreAccumulated = 0;
        RedScorePerfect = true;
        BlueScorePerfect = true;
        NeitherScorePerfect = true;
        NodesMoved = 0;
        ScoreResult = (-1, -1);
        selectedRed = (-1, -1);
        selectedBlue = (-1, -1);
        possibleRed.Clear();
        possibleBlue.Clear();
        MythicData.Reset();
    }

    /// <summary>
    /// Only the sign of winner matters. Negative credits blue; zero is a draw that lowers all four
    /// red and blue counts (not below 0) and adds a neither point; positive credits red. Example
    /// from a fresh run: combats +3, -1 and +2 give red 2 and blue 1, and NodesMoved reaches 3, so
    /// ScoreResult.current becomes 1.
    /// </summary>
    public static void ScorePoint(int winner = 0)
    {
        NodesMoved++;
        switch (winner)
        {
            // Matches exactly the negative values.
            case <= 0 when winner != 0:
                BlueScore++;
                BlueScoreAccumulated++;

                RedScorePerfect = false;
                NeitherScorePerfect = false;
                break;
            
            // Matches exactly zero.
            case >= 0 when winner == 0:
                RedScore = Mathf.Max(0, RedScore - 1);
                BlueScore = Mathf.Max(0, BlueScore - 1);
                RedScoreAccumulated = Mathf.Max(0, RedScoreAccumulated - 1);
                BlueScoreAccumulated = Mathf.Max(0, BlueScoreAccumulated - 1);
                NeitherScoreAccumulated++;
                
                RedScorePerfect = false;
                BlueScorePerfect = false;
                break;
            
            default:
                RedScore++;
                RedScoreAccumulated++;
                
                BlueScorePerfect = false;
                NeitherScorePerfect = false;
                break;
        }
        // NodesMoved is cleared only by ResetData, so after the first three combats of a run every
        // later combat rewrites the current result.
        if (NodesMoved >= minNodes)
            ScoreResult.current = RedScore == BlueScore ? 0 : RedScore > BlueScore ? 1 : 2;
    }

    public static List<DreekBlessData> GetDreekBlessDatas()
    {
        // The order is red current, red previous, blue current, blue previous; unselected slots
        // are null, and Instance must exist for the lookup.
        return new List<DreekBlessData>
        {
            selectedRed.current != -1 ? Instance.redSkills.SafeIndex(selectedRed.current) : null,
            selectedRed.previous != -1 ? Instance.redSkills.SafeIndex(selectedRed.previous) : null,
            selectedBlue.current != -1 ? Instance.blueSkills.SafeIndex(selectedBlue.current) : null,
            selectedBlue.previous != -1 ? Instance.blueSkills.SafeIndex(selectedBlue.previous) : null,
        };
    }

    private static void ResetPossible()
    {
        // Appends every list index from 0 to Count-1, then drops the current and previous
        // selections. It does not clear the pools first; SetUp relies on ResetData having emptied
        // them.
        var i = 0;
        Instance.redSkills.ForEach(x => possibleRed.Add(i++));
        possibleRed.Remove(selectedRed.current);
        possibleRed.Remove(selectedRed.previous);
        
        i = 0;
        Instance.blueSkills.ForEach(x => possibleBlue.Add(i++));
        possibleBlue.Remove(selectedBlue.current);
        possibleBlue.Remove(selectedBlue.previous);
    }

    public static void SetInitialized(bool state)
    {
        initialized = state;
    }

    public static void SetUp()
    {
        if (initialized)
            return;
        
        ResetData();
        // ResetData clears initialized, so the flag is set again after it.
        initialized = true;
        ResetPossible();

        // The drawn index is removed so it cannot repeat until the pool is refilled; the previous
        // slot starts at -1.
        var first = possibleRed.Random();
        possibleRed.Remove(first);
        selectedRed = (first, -1);
        
        first = possibleBlue.Random();
        possibleBlue.Remove(first);
        selectedBlue = (first, -1);
    }

    public static void SetUpNext()
    {
        // The finished round's result becomes previous and is exposed as LastWin. The new round
        // starts undecided with zero round scores, while accumulated totals and perfect flags
        // carry over.
        ScoreResult.previous = ScoreResult.current;
        ScoreResult.current = -1;
        
        LastWin = ScoreResult.previous;
        
        RedScore = 0;
        BlueScore = 0;

        selectedRed.previous = selectedRed.current;
        selectedBlue.previous = selectedBlue.current;

        // When either pool is used up, both are refilled. The refill excludes the selection just
        // moved to previous, so it cannot be drawn twice in a row.
        if (possibleRed.IsEmpty() || possibleBlue.IsEmpty())
        {
            ResetPossible();
        }
        
        var first = possibleRed.Random();
        possibleRed.Remove(first);
        selectedRed.current = first;

        first = possibleBlue.Random();
        possibleBlue.Remove(first);
        selectedBlue.current = first;
    }
    
    public string GetKey() => "DreekProgressController";
    
    public void LoadAndRegister()
    {
        // Without a save manager, nothing is registered or loaded.
        if (!WickedSaveManager.Instance)
            return;

        // Register;
        WickedSaveManager.Instance.RegisterSaveable(this);

        // Load
        var data = new JObject();
        if (WickedSaveManager.Instance.Data.TryGetValue(GetKey(), out var aux))
        {
            data = (JObject)aux!;
        }

        // A missing or empty entry leaves the statics as they are, and each absent key below keeps
        // its current value.
        if (data.Count == 0)
            return;
        
        // Pick
        if (data.TryGetValue("RedScore", out var intAux))
            RedScore = (int)intAux!;
        if (data.TryGetValue("BlueScore", out intAux))
            BlueScore = (int)intAux!;
        if (data.TryGetValue("RedScoreAccumulated", out intAux))
            RedScoreAccumulated = (int)intAux!;
        if (data.TryGetValue("BlueScoreAccumulated", out intAux))
            BlueScoreAccumulated = (int)intAux!;
        if (data.TryGetValue("NeitherScoreAccumulated", out intAux))
            NeitherScoreAccumulated = (int)intAux!;
        if (data.TryGetValue("RedScorePerfect", out var boolAux))
            RedScorePerfect = (bool)boolAux!;
        if (data.TryGetValue("BlueScorePerfect", out boolAux))
            BlueScorePerfect = (bool)boolAux!;
        if (data.TryGetValue("NeitherScorePerfect", out boolAux))
            NeitherScorePerfect = (bool)boolAux!;
        if (data.TryGetValue("NodesMoved", out intAux))
            NodesMoved = (int)intAux!;
        if (data.TryGetValue("selectedRed1", out intAux))
            selectedRed.current = (int)intAux!;
        if (data.TryGetValue("selectedRed2", out intAux))
            selectedRed.previous = (int)intAux!;
        if (data.TryGetValue("selectedBlue1", out intAux))
            selectedBlue.current = (int)intAux!;
        if (data.TryGetValue("selectedBlue2", out intAux))
            selectedBlue.previous = (int)intAux!;
        if (data.TryGetValue("ScoreResult1", out intAux))
            ScoreResult.current = (int)intAux!;
        if (data.TryGetValue("ScoreResult2", out intAux))
            ScoreResult.previous = (int)intAux!;
        if (data.TryGetValue("currentRoundOver", out boolAux))
            currentRoundOver = (bool)boolAux!;
        if (data.TryGetValue("initialized", out boolAux))
            initialized = (bool)boolAux!;
        // Saved pools fully replace the in-memory pools.
        if (data.TryGetValue("possibleRed", out aux))
        {
            possibleRed.Clear();
            foreach (int x in ((JArray)aux!))
            {
                possibleRed.Add(x);
            }
        }
        if (data.TryGetValue("possibleBlue", out aux))
        {
            possibleBlue.Clear();
            foreach (int x in ((JArray)aux!))
            {
                possibleBlue.Add(x);
            }
        }
        // MythicData state is nested under its own key.
        if (data.TryGetValue(MythicData.GetSaveKey(), out aux))
        {
            MythicData.LoadSavableData((JObject)aux!);
        }
    }

    public JObject GetSavableData()
    {
        // Pools are copied into JArrays. Keys ending in 1 hold current values and keys ending in 2
        // hold previous ones, matching LoadAndRegister.
        var possibleRedAux = new JArray();
        possibleRed.ForEach(x => possibleRedAux.Add(x));
        var possibleBlueAux = new JArray();
        possibleBlue.ForEach(x => possibleBlueAux.Add(x));
        
        var data = new JObject
        {
            {"RedScore", RedScore},
            {"BlueScore", BlueScore},
            {"RedScoreAccumulated", RedScoreAccumulated},
            {"BlueScoreAccumulated", BlueScoreAccumulated},
            {"NeitherScoreAccumulated", NeitherScoreAccumulated},
            {"RedScorePerfect", RedScorePerfect},
            {"BlueScorePerfect", BlueScorePerfect},
            {"NeitherScorePerfect", NeitherScorePerfect},
            {"NodesMoved", NodesMoved},
            {"selectedRed1", selectedRed.current},
            {"selectedRed2", selectedRed.previous},
            {"selectedBlue1", selectedBlue.current},
            {"selectedBlue2", selectedBlue.previous},
            {"ScoreResult1", ScoreResult.current},
            {"ScoreResult2", ScoreResult.previous},
            {"currentRoundOver", currentRoundOver},
            {"initialized", initialized},
            {"possibleRed", possibleRedAux},
            {"possibleBlue", possibleBlueAux},
            {MythicData.GetSaveKey(), MythicData.GetSavableData()}
        };

        return data;
    }
}
