using System;

/// <summary>
/// A fighter prize of the chest roulette and its weight.
/// </summary>
[Serializable]
public class AvatarInfo
{
    public int num;
    public int probability;
}
