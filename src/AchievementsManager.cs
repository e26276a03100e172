using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Achievements panel: one row of text per achievement, in AchievementEnum order.
/// </summary>
public class AchievementsManager : MonoBehaviour
{
    public List<Text> Rows;

    public void Init()
    {
        for (int i = 0; i < Rows.Count; i++)
        {
            AchievementEnum achievement = (AchievementEnum)i;
            Rows[i].text = BattleStats.instance.GetCount(achievement) + "/" + BattleStats.instance.Goals[i];
        }
    }
}
