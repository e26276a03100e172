/// <summary>
/// Achievement kinds; each value indexes Goals and rows and names its saved key.
/// </summary>
public enum AchievementEnum
{
    Winner,
    Gladiator,
    Champion1,
    Champion2,
    Champion3,
    Champion4,
    OpenChests
}
