/*
 * Loads four asset bundles from StreamingAssets in Awake and publishes them through a static
 * instance. Other scripts, such as the menu skin and popup avatars, load their assets from these
 * bundles after this object wakes.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the shared asset bundles from StreamingAssets once the scene starts.
/// </summary>
public class AssetBundles_Manager : MonoBehaviour
{
    public static AssetBundles_Manager instance;

    public AssetBundle allBoxers;
    public AssetBundle avatarSelect;
    public AssetBundle avatarSmall;
    public AssetBundle avatarsVS;

    private void Awake()
    {
        instance = this;
        allBoxers = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "main_boxers"));
        avatarSelect = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "avatarselect"));
        // The file name differs from the field name: avatarSmall comes from "avatars".
        avatarSmall = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "avatars"));
        avatarsVS = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "avatarversus"));
    }
}
