/*
 * Shows an animated boxer for the starter pack. On Start it builds a DragonBones armature from
 * Resources, attaches a helm sprite to the head bone and plays a dance, and Update then loops
 * random dances. SetSkin swaps materials and the helm sprite from
 * AssetBundles_Manager.instance.allBoxers, so that bundle must be loaded before Start runs.
 */
using System;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;

public class StarterPackBoxer : MonoBehaviour
{
	private void Start()
	{
		this.Init();
	}

	private void Init()
	{
		// The factory is cleared before loading and again after building, so it does not keep the
		// starter pack data afterwards.
		UnityFactory.factory.Clear(false);
		UnityDragonBonesData unityDragonBonesData = Resources.Load<UnityDragonBonesData>("For_StartPack/starterpack_Data");
		// The atlas comes from a separate asset and is set on the data before LoadData, so the
		// built armature has its textures.
		unityDragonBonesData.textureAtlas = Resources.Load<DragonBonesAtlas>("For_StartPack/atlasAsset").thisAtlases;
		UnityFactory.factory.LoadData(unityDragonBonesData, false, 0.01f, 1f);
		this.thisAnimator = UnityFactory.factory.BuildArmatureComponent("fatality", string.Empty, string.Empty, string.Empty, null, false);
		this.thisAnimator.CloseCombineMeshs();
		this.thisAnimator.sortingOrder = 111;
		this.thisAnimator.transform.SetParent(base.transform);
		RectTransform rectTransform = this.thisAnimator.gameObject.AddComponent<RectTransform>();
		rectTransform.localScale = this.Scale;
		rectTransform.position = Vector3.zero;
		rectTransform.anchoredPosition = Vector2.zero;
		UnityFactory.factory.Clear(false);
		this.childMeshRenderers.Clear();
		// Every child's MeshRenderer is recorded for SetSkin; a child without one adds null. The
		// armature needs a child named "head", or helmInstance stays null and the next line
		// throws.
		foreach (Transform transform in this.thisAnimator.transform)
		{
			this.childMeshRenderers.Add(transform.GetComponent<MeshRenderer>());
			if (transform.name == "head")
			{
				this.helmInstance = UnityEngine.Object.Instantiate<GameObject>(this.HelmSprite, transform);
			}
		}
		this.helmInstance.transform.localScale = Vector3.one;
		// Passing 1 as the play count makes isCompleted turn true at the end, which Update uses to
		// pick the next dance.
		this.thisAnimator.animation.Play("dance" + this.danceNumber, 1);
		this.SetSkin(this.skinNum);
	}

	private void Update()
	{
		if (this.thisAnimator.animation.isCompleted)
		{
			// Random.Range with int bounds excludes the upper one, so the next dance is "dance1",
			// "dance2" or "dance3".
			this.thisAnimator.animation.Play("dance" + UnityEngine.Random.Range(1, 4).ToString(), 1);
		}
	}

	public void SetSkin(int skinNo)
	{
		this.thisAnimator.sortingOrder = 111;
		foreach (MeshRenderer meshRenderer in this.childMeshRenderers)
		{
			// The material path is built from the skin and the child's name; skin 8 and child
			// "head" give "Assets/InBundles/boxer8/head.mat".
			meshRenderer.material = AssetBundles_Manager.instance.allBoxers.LoadAsset<Material>("Assets/InBundles/boxer" + skinNo + "/" + meshRenderer.gameObject.name + ".mat");
			if (meshRenderer.gameObject.name == "head")
			{
				// If the bundle has no helm.png for this skin, the sprite is cleared so the
				// previous skin's helm does not remain.
				if (AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer" + skinNo + "/helm.png") != null)
				{
					this.helmInstance.GetComponent<SpriteRenderer>().sprite = AssetBundles_Manager.instance.allBoxers.LoadAsset<Sprite>("Assets/InBundles/boxer" + skinNo + "/helm.png");
				}
				else
				{
					this.helmInstance.GetComponent<SpriteRenderer>().sprite = null;
				}
			}
		}
	}

	public int skinNum;

	public int danceNumber;

	public Vector3 Scale;

	public UnityArmatureComponent thisAnimator;

	public GameObject HelmSprite;

	public Vector3 HelmOffset;

	private GameObject helmInstance;

	private List<MeshRenderer> childMeshRenderers = new List<MeshRenderer>();
}
