using UnityEngine;

/// <summary>
/// The skin numbers of the left and right boxers.
/// </summary>
public class BoxerSpriteInfo : MonoBehaviour
{
    public static BoxerSpriteInfo instance;

    public int L_SkinNumber;
    public int R_SkinNumber;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
