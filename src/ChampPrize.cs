using System;

/// <summary>
/// What a tournament cup pays: coins, and a fighter when hasHero is set.
/// </summary>
[Serializable]
public class ChampPrize
{
    public bool hasHero;
    public int HeroSkin;
    public int money;
    public int MoneySpriteIndex;
}
