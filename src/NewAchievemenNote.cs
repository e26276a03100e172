using UnityEngine;

/// <summary>
/// Shows its icon while a reached achievement has not been seen.
/// </summary>
public class NewAchievemenNote : MonoBehaviour
{
    public GameObject Icon;

    private void Update()
    {
        Icon.SetActive(PlayerPrefs.HasKey("NewAchievement"));
    }
}
