using UnityEngine;

/// <summary>
/// The fight's skins and the bundles loaded for them.
/// </summary>
public class BattleInfo : MonoBehaviour
{
    public static BattleInfo instance;

    public AssetBundle PlayerSkinAdds;
    public AssetBundle EnemySkinAdds;
    public AssetBundle Background;
    public int PlayerSkin;
    public int EnemySkin;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Unloads the fight's bundles before this object is destroyed.
    /// </summary>
    public void PreDestroy()
    {
        foreach (AssetBundle bundle in new[] { PlayerSkinAdds, EnemySkinAdds, Background })
        {
            if (bundle != null)
            {
                bundle.Unload(true);
            }
        }
    }
}
