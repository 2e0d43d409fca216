/*
 * Serializable record of an owned hero: the Hero, its tokens, level, level cap, tokens per level
 * and items. The copy constructor copies the Hero reference and the numeric fields but not Items,
 * so the copy starts with an empty list. Clear resets only Hero and Tokens, and IsValid is true
 * whenever a Hero is set.
 */
using System;
using System.Collections.Generic;
using Heroes;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class HeroData
{
    [FormerlySerializedAs("hero")] public Hero Hero;

    public int Tokens;

    public int Level = 1;
    public int MaxLevel = 3;
    
    public int TokensPerLevel = 5;
    
    public List<ItemData> Items = new();

    public HeroData()
    {
        
    }
    
    public HeroData(Hero hero)
    {
        Hero = hero;
    }

    public HeroData(HeroData heroData)
    {
        Hero = heroData.Hero;
        Tokens = heroData.Tokens;
        TokensPerLevel = heroData.TokensPerLevel;
        Level = heroData.Level;
        MaxLevel = heroData.MaxLevel;
    }

    public void Clear()
    {
        Hero = null;
        Tokens = 0;
    }

    public bool IsValid()
    {
        return Hero != null;
    }    
}
