/*
 * Runs a value through an ordered chain of transform functions, with higher priority first. Calls
 * to add or remove made during Invoke are queued and applied after the pass, so the chain never
 * changes while it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class PriorityConverter<T>
{
    private List<(int, Func<T, T>)> funcList = new List<(int, Func<T, T>)>();
    
    private List<(int, Func<T, T>)> addList = new List<(int, Func<T, T>)>();
    private List<(int, Func<T, T>)> removeList = new List<(int, Func<T, T>)>();
    private bool locked;
    
    public T Invoke(T value)
    {
        locked = true;
        // Each function receives the previous one's result. For example, with (5,f) and (1,g) the
        // answer is g(f(value)).
        var answer = funcList.Aggregate(value, (current, func) => func.Item2.Invoke(current));
        locked = false;
        // Queued removals run before queued additions.
        foreach(var entry in removeList)
            funcList.Remove(entry);
        removeList.Clear();
        
        foreach(var entry in addList)
            Add(entry);
        addList.Clear();
        
        return answer;
    }

    /// <summary>
    /// Operators change the same instance and return it, so `conv += f` keeps the original
    /// reference.
    /// </summary>
    public static PriorityConverter<T> operator+ (PriorityConverter<T> a, (int, Func<T, T>) b)
    {
        a.Add(b);
        return a;
    }
    
    public static PriorityConverter<T> operator+ (PriorityConverter<T> a, Func<T, T> b)
    {
        // A function without a priority gets int.MaxValue. It runs before every lower priority,
        // after earlier MaxValue entries.
        a.Add((int.MaxValue, b));
        return a;
    }
    
    public static PriorityConverter<T> operator- (PriorityConverter<T> a, (int, Func<T, T>) b)
    {
        a.Remove(b);
        return a;
    }
    
    public static PriorityConverter<T> operator- (PriorityConverter<T> a, Func<T, T> b)
    {
        // Only an entry stored with int.MaxValue and an equal delegate matches this removal.
        a.Remove((int.MaxValue, b));
        return a;
    }

    private void Add((int, Func<T, T>) entry)
    {
        if (locked)
        {
            addList.Add(entry);
            return;
        }

        var i = 0;
        // The new entry goes after every entry of equal or higher priority, so equal priorities
        // run in the order added.
        for (; i < funcList.Count; i++)
        {
            if (funcList[i].Item1 < entry.Item1)
                break;
        }
        funcList.Insert(i, entry);
    }

    private void Remove((int, Func<T, T>) entry)
    {
        if (locked)
        {
            removeList.Add(entry);
            return;
        }
        
        // A match needs the same priority and an equal delegate; nothing happens if none matches.
        funcList.Remove(entry);
    }
}
