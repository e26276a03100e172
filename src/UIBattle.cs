using UnityEngine;

/// <summary>
/// The fight scene's interface.
/// </summary>
public class UIBattle : MonoBehaviour
{
    public static UIBattle instance;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
