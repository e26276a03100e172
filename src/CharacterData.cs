using System;

/// <summary>
/// One fighter's unlock method and coin price.
/// </summary>
[Serializable]
public class CharacterData
{
    public BuySkinMethod UnlockMethod;
    public int CreditPrice;
}
