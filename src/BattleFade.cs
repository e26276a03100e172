using UnityEngine;

/// <summary>
/// The curtain shown before a scene change.
/// </summary>
public class BattleFade : MonoBehaviour
{
    public static BattleFade instance;

    public GameObject Curtain;

    private void Awake()
    {
        instance = this;
    }

    public void PlayCurtain()
    {
        Curtain.SetActive(true);
    }
}
