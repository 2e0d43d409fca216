/*
 * Tracks an entity's active buffs and their HUD icons, each keyed by buff Id. A buff with a known
 * Id is stacked onto the stored instance; otherwise it is kept only if its own Activate accepts
 * it. RemoveBuff drops the icon, deactivates and forgets the buff, then raises OnBuffRemove.
 * ClearDebuffs removes either a fixed list of Ids or everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buffs are matched by Id. Activate returns false to reject the buff, Stack receives a newer
/// instance with the same Id, and Deactivate runs on removal.
/// </summary>
public abstract class BuffBase
{
    public Sprite Sprite;
    public string Id;

    public abstract bool Activate(BuffController buffController, EntityController owner);

    public abstract void Stack(BuffBase newInstance);

    public abstract void Deactivate();
}

public class BuffController : MonoBehaviour
{
    [SerializeField]
    private BuffIcon buffIconPrefab;

    [SerializeField]
    private RectTransform rectTransform;

    private readonly Dictionary<string, BuffIcon> buffIcons = new Dictionary<string, BuffIcon>();
    private readonly Dictionary<string, BuffBase> buffs = new Dictionary<string, BuffBase>();

    public Action<BuffBase> OnBuffReceive;
    public Action<BuffBase> OnBuffStack;
    public Action<BuffBase> OnBuffRemove;

    public void ReceiveBuff(BuffBase buff, EntityController _owner = null)
    {
        // The incoming instance is not stored; it only feeds Stack, and it is what OnBuffStack
        // receives.
        if (buffs.TryGetValue(buff.Id, out BuffBase existentBuff))
        {
            existentBuff.Stack(buff);
            OnBuffStack?.Invoke(buff);
        }
        else
        {
            // A rejected buff is neither stored nor announced.
            if (!buff.Activate(this, _owner))
            {
                return;
            }
            buffs.Add(buff.Id, buff);
            OnBuffReceive?.Invoke(buff);
        }
    }

    public bool TryGetBuff(string buffId, out BuffBase buff) => buffs.TryGetValue(buffId, out buff);

    /// <summary>
    /// Icons are created on first request, parented under rectTransform, and cached, so later
    /// requests for the same Id share one icon.
    /// </summary>
    public BuffIcon RequestBuffIcon(string buffId)
    {
        if (buffIcons.TryGetValue(buffId, out BuffIcon existentBuffIcon))
        {
            return existentBuffIcon;
        }
        BuffIcon newBuff = Instantiate(buffIconPrefab, rectTransform);
        buffIcons.Add(buffId, newBuff);

        return newBuff;
    }

    public void RemoveBuff(string buffId)
    {
        if (!buffs.TryGetValue(buffId, out BuffBase buff))
        {
            return;
        }
        // Teardown order is icon, then Deactivate, then dictionary removal, then the event with
        // the removed instance.
        RemoveBuffIcon(buffId);
        buff.Deactivate();
        buffs.Remove(buffId);
        OnBuffRemove?.Invoke(buff);
    }

    public void RemoveBuffIcon(string buffId)
    {
        if (!buffIcons.TryGetValue(buffId, out BuffIcon existentIcon))
        {
            return;
        }
        // The entry is dropped even when its icon object was already destroyed; only a live icon
        // is destroyed.
        buffIcons.Remove(buffId);

        if (existentIcon)
        {
            Destroy(existentIcon.gameObject);
        }
    }

    [ContextMenu("CleanseDebuffs")]
    private void Test()
    {
        ClearDebuffs();
    }

    public void ClearDebuffs(bool hard = false)
    {
        if (hard)
        {
            // The keys are copied first because RemoveBuff mutates the dictionary, and changing it
            // while enumerating throws.
            var buffList = new List<string>(buffs.Keys);
            foreach (string buffId in buffList)
            {
                RemoveBuff(buffId);
            }
        }
        else
        {
            // Soft mode removes only these Ids; any that are absent are ignored by RemoveBuff's
            // lookup.
            RemoveBuff(ImpDoTBuff.StaticId);
            RemoveBuff("PyroBurn");
            RemoveBuff("HopliteBreak");
            RemoveBuff("Frostbite");
            RemoveBuff("Bleed");
            RemoveBuff("HuntressHunted");
            RemoveBuff("ThePlague2");
        }
    }
}
