/*
 * Loads one boxer's body-part sprites by skin number from a shared asset bundle, then fills the
 * five damage-stage sprite lists from a bundle chosen for the boxer's side. Setup runs from Start
 * and can be called again, because it clears every damage list before refilling it. The damage
 * bundle depends on whether this skin matches the left boxer's skin and whether that side is the
 * player. Hot-seat and tutorial games override this with a fixed mapping: left gets the player
 * bundle and right gets the enemy bundle. DamageToParts later indexes these lists by hit count.
 */
using UnityEngine;

public class BoxerSpriteSetup : MonoBehaviour
{
	/// <summary>
	/// Forms the folder part of every asset path, so skin 3 loads from
	/// "Assets/InBundles/boxer3/...".
	/// </summary>
	public int SkinNumber;
	
	public SpriteRenderer Body;
	public SpriteRenderer Head;
	public SpriteRenderer Hand_R;
	public SpriteRenderer Fist_R;
	public SpriteRenderer Hand_L;
	public SpriteRenderer Fist_L;
	public SpriteRenderer Leg_L;
	public SpriteRenderer Foot_L;
	public SpriteRenderer Leg_R;
	public SpriteRenderer Foot_R;
	public SpriteRenderer Helm;
	public SpriteRenderer BodyAdds;
	
	public DamageToParts Nose;
	public DamageToParts Mouth;
	public DamageToParts R_Eye;
	public DamageToParts L_Eye;
	public DamageToParts Body_Damage;
	
	
	void Start()
	{
		Setup();
	}

	public void Setup()
	{
		
		//Body
		Body.sprite = AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/body.png");
		Head.sprite = AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/head.png");
		Hand_R.sprite = AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/handR.png");
		Fist_R.sprite = AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/fistR.png");
		Hand_L.sprite = AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/handL.png");
		Fist_L.sprite = AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/fistL.png");
		Leg_L.sprite = AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/footL1.png");
		Foot_L.sprite = AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/footL2.png");
		Leg_R.sprite = AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/footR1.png");
		Foot_R.sprite = AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/footR2.png");

		// The helm and body extras are optional: when the bundle has no such sprite, the renderer
		// keeps whatever sprite it already had.
		Sprite HelmSprite = AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/helm.png");
		if(HelmSprite != null)
			Helm.sprite = HelmSprite;
		
		Sprite BodyAddSprite = AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/body_adds.png");
		if(BodyAddSprite != null)
			BodyAdds.sprite = BodyAddSprite;
		
		//Damage
		Nose.DamageProgression.Clear();
		// Clearing all five lists, Nose included, makes a repeated Setup start from empty lists
		// instead of appending a second set of stages.
		Mouth.DamageProgression.Clear();
		R_Eye.DamageProgression.Clear();
		L_Eye.DamageProgression.Clear();
		Body_Damage.DamageProgression.Clear();

		AssetBundle DamageAtlas;
		// Side is decided by skin number alone: a skin equal to the left boxer's counts as left
		// and any other as right, so two boxers sharing one skin both resolve as left.
		if(SkinNumber == BattleController.instance.LeftBoxerSkin)
		{
			if(BattleController.instance.IsLeftPlayer)
				DamageAtlas = BattleInfo.instance.PlayerSkinAdds;
			else DamageAtlas = BattleInfo.instance.EnemySkinAdds;
		}
		else
		{
			if(BattleController.instance.IsRightPlayer)
				DamageAtlas = BattleInfo.instance.PlayerSkinAdds;
			else DamageAtlas = BattleInfo.instance.EnemySkinAdds;
		}

		// In hot-seat or tutorial play the player flags are ignored, and the left skin always
		// takes PlayerSkinAdds.
		if(Saver.isHotSeat || BattleController.instance.IsTutorial)
		{
			if(SkinNumber == BattleController.instance.LeftBoxerSkin)
				DamageAtlas = BattleInfo.instance.PlayerSkinAdds;
			else DamageAtlas = BattleInfo.instance.EnemySkinAdds;
		}
		
		
		// Eight stages per part, all numbered in one series: for i = 3, Nose gets damage_3, R_Eye
		// damage_11, L_Eye damage_19, Mouth damage_27 and Body damage_35.
		for(int i = 1; i < 9; i++)
		{
			// With no damage bundle the lists stay empty after the clear, so the parts have no
			// stages to show.
			if(DamageAtlas != null)
			{
				Nose.DamageProgression.Add(DamageAtlas.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/damage_"+i+".png"));
				R_Eye.DamageProgression.Add(DamageAtlas.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/damage_"+(i+8)+".png"));
				L_Eye.DamageProgression.Add(DamageAtlas.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/damage_"+(i+16)+".png"));
				Mouth.DamageProgression.Add(DamageAtlas.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/damage_"+(i+24)+".png"));
				Body_Damage.DamageProgression.Add(DamageAtlas.LoadAsset<Sprite>("Assets/InBundles/boxer"+ SkinNumber+ "/damage_"+(i+32)+".png"));
			}
		}


	}
	
}
