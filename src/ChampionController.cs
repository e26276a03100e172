/*
 * Sets up the next fight of the cup picked by Saver.championSetNum. It records the cup length and
 * championship mode in Saver and picks the enemy from the count of fights already won. It then
 * rebuilds the cup's fight points under PointsParent.
 */
using I2.Loc;
using UnityEngine;

/// <summary>
/// Prepares the next fight of the chosen cup and fills the fight list.
/// </summary>
public class ChampionController : MonoBehaviour
{
    public static ChampionController instance;

    public int[] Cup1Enemies;
    public int[] Cup2Enemies;
    public int[] Cup3Enemies;
    public int[] Cup4Enemies;

    public ChampionPointGenerator PointPrefab;
    public Transform PointsParent;

    private void Awake()
    {
        instance = this;
    }

    public void StartChampion()
    {
        int[][] cups = { Cup1Enemies, Cup2Enemies, Cup3Enemies, Cup4Enemies };
        int[] enemies = cups[Saver.championSetNum];
        int fightsWon = Saver.championCountKill;

        Saver.championSetLeght = enemies.Length;
        Saver.isChampionship = true;
        Saver.isRandomEnemy = false;
        // If every fight is already won, EnemySkinNum keeps its earlier value. Example: a cup of 4
        // with 2 won picks enemies[2].
        if (fightsWon < enemies.Length)
        {
            Saver.EnemySkinNum = enemies[fightsWon];
        }

        // Destroy takes effect at the end of the frame, so childCount and the indices stay valid
        // during this loop.
        for (int i = 0; i < PointsParent.childCount; i++)
        {
            Destroy(PointsParent.GetChild(i).gameObject);
        }
        for (int i = 0; i < enemies.Length; i++)
        {
            ChampionPointGenerator point = Instantiate(PointPrefab, PointsParent);
            point.createItem(i + 1, LocalizationManager.GetTermTranslation("Characters/char" + enemies[i]), enemies[i]);
            // For that 4-fight cup with 2 won, points 1 and 2 are crossed out and point 3 gets the
            // fight label.
            point.redX.SetActive(i < fightsWon);
            point.fightLabel.SetActive(i == fightsWon);
        }
    }
}
