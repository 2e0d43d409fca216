/*
 * A static registry of MythicFiveHeadBuff holders that picks a new star whenever the set of
 * holders or any ap value changes. CallUpdate merges requests: the updating flag allows only one
 * pending UpdateEverything coroutine. That coroutine waits a frame, so several changes within one
 * frame lead to a single pass. Awake resets the statics and must run before any Add, because
 * CallUpdate starts its coroutine on Instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MythicFiveHeadController : MonoBehaviour
{
    static bool updating = false;
    static MythicFiveHeadController Instance;

    static List<MythicFiveHeadBuff> allPupils = new List<MythicFiveHeadBuff>();

    private void Awake()
    {
        allPupils = new List<MythicFiveHeadBuff>();
        updating = false;
        Instance = this;
    }

    public static void Add(MythicFiveHeadBuff newPupil)
    {
        allPupils.Add(newPupil);
        CallUpdate();
    }

    public static void Remove(MythicFiveHeadBuff deadPupil)
    {
        allPupils.Remove(deadPupil);
        CallUpdate();
    }


    public static void CallUpdate()
    {
        if (updating)
            return;
        updating = true;
        Instance.StartCoroutine(UpdateEverything());
    }

    private static IEnumerator UpdateEverything()
    {
        yield return null;

        float allInt = 0;
        MythicFiveHeadBuff starPupil = null;
        allPupils.ForEach((MythicFiveHeadBuff pupil) =>
        {
            // On a tie the earlier holder in the list stays the star.
            if(starPupil == null || pupil.CurrentInt > starPupil.CurrentInt)
                starPupil = pupil;
            allInt += pupil.CurrentInt;
        });

        // With no holders left, only the flag is cleared.
        if (starPupil == null)
        {
            updating = false;
            yield break;
        }

        starPupil.GainStatus(allInt);
        // Every other holder is measured against the star's ap.
        allPupils.Where(x => x != starPupil).ToList().ForEach(x => x.LoseStatus(starPupil.CurrentInt));
        updating = false;
    }
}
