/*
 * Sets up a battle with fixed skins from the inspector. It turns off random enemies, copies both
 * skins into Saver and BattleInfo, and loads the boxer, avatar, skin add and background bundles
 * from StreamingAssets.
 */
using System.IO;
using UnityEngine;

public class TestingBundlesLoader : MonoBehaviour
{
	private void Awake()
	{
		Saver.isRandomEnemy = false;
		Saver.EnemySkinNum = this.enemySkin;
		Saver.baseSkinNum = this.playerSkin;
		AssetBundles_Manager.instance.allBoxers = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "main_boxers"));
		AssetBundles_Manager.instance.avatarSmall = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "avatars"));
		// The add bundles are named from BoxerSpriteInfo's skin numbers, not from playerSkin or
		// enemySkin, so they can differ from the skins set here.
		BattleInfo.instance.PlayerSkinAdds = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "boxers/boxer" + BoxerSpriteInfo.instance.L_SkinNumber + "_adds"));
		BattleInfo.instance.EnemySkinAdds = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "boxers/boxer" + BoxerSpriteInfo.instance.R_SkinNumber + "_adds"));
		BattleInfo.instance.Background = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, "background/fon1"));
		BattleInfo.instance.PlayerSkin = this.playerSkin;
		BattleInfo.instance.EnemySkin = this.enemySkin;
	}

	public int playerSkin;

	public int enemySkin;
}
