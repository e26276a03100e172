/// <summary>
/// Two kinds of point: a coin or a character.
/// </summary>
public enum PointType
{
    Coin,
    Character
}
