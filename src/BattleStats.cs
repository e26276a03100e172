using UnityEngine;

/// <summary>
/// Counts progress toward each achievement. Reaching a goal sets the NewAchievement key, which
/// stays until the player leaves the Achievements scene.
/// </summary>
public class BattleStats : MonoBehaviour
{
    public static BattleStats instance;

    /// <summary>
    /// Goal per achievement, in AchievementEnum order.
    /// </summary>
    public int[] Goals = { 10, 10, 1, 1, 1, 1, 10 };

    private void Awake()
    {
        instance = this;
    }

    public int GetCount(AchievementEnum achievement)
    {
        return PlayerPrefs.GetInt("Achievement" + achievement, 0);
    }

    public void UpdateAchievement(AchievementEnum achievement)
    {
        int count = GetCount(achievement) + 1;
        PlayerPrefs.SetInt("Achievement" + achievement, count);
        if (count == Goals[(int)achievement])
        {
            PlayerPrefs.SetInt("NewAchievement", 1);
        }
    }
}
