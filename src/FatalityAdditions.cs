/*
 * Spawns timed prefabs, such as particle effects, during a fatality animation. InitAndStart or
 * InitAndStartGIF picks the animation transform and links each AnimSpawn to the direct child whose
 * name matches AttachTo. Both then clear the used flags and start the clock. After that, Update
 * spawns each entry once when its time passes. Every spawned object is tracked and destroyed along
 * with this component. The GIF variant scales timing by a divider and moves spawns to layer 13.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AnimSpawn
{
	public GameObject SpawnPrefab;
	/// <summary>
	/// SpawnAt is seconds from start, divided by prodK, and a DestroyAfter of 0 or less keeps the
	/// object alive.
	/// </summary>
	public float SpawnAt;
	public float DestroyAfter;
	/// <summary>
	/// Only direct children are matched, and with no attach transform the prefab spawns at its own
	/// default position.
	/// </summary>
	public string AttachTo;
	public Transform AttachToTransform;
	public bool IsLinked;
	public Vector3 LocalOffset;
	public float RotationZ;
}

public class FatalityAdditions : MonoBehaviour
{
	public bool IsFatality;

	public List<AnimSpawn> allSpawns;
	public List<GameObject> allSpawnedGO;
	/// <summary>
	/// Parallel to allSpawns, and the reset loops only clear existing entries, so it needs one flag
	/// per spawn.
	/// </summary>
	public List<bool> IsSpawnUsed;
	public Transform ParticlesCollisionPlane;

	private Transform FatalityTransform;

	private float startTime;
	
	private bool isStarted;
	private int playOnLayer;
	/// <summary>
	/// 1 keeps real timing, while a divider of 2 fires a SpawnAt of 1.0 after 0.5 s.
	/// </summary>
	private float prodK = 1;

	public void InitAndStart()
	{
		if (IsFatality)
		{
			FatalityTransform = FatalityAnimationController.instance.FatalityAnimator.transform;
		}
		else
		{
			FatalityTransform = FatalityAnimationController.instance.PreFatalityAnimator.transform;
		}
		
		startTime = Time.time;
		
		foreach(Transform child in FatalityTransform)
		{
			foreach (AnimSpawn spawn in allSpawns)
			{
				if (spawn.AttachTo == child.name)
				{
					spawn.AttachToTransform = child;
				}
			}
		}
		
		for(int i = 0; i < IsSpawnUsed.Count; i++)
		{
			IsSpawnUsed[i] = false;
		}
		
		isStarted = true;
	}
	
	public void InitAndStartGIF(Transform fatality, int layer, float divider)
	{
		playOnLayer = layer;
		prodK = divider;
		FatalityTransform = fatality;
		startTime = Time.time;
		
		foreach (Transform child in FatalityTransform)
		{
			// Only direct children are moved to the layer, not their descendants.
			child.gameObject.layer = layer;
			foreach (AnimSpawn spawn in allSpawns)
			{
				if (spawn.AttachTo == child.name)
				{
					spawn.AttachToTransform = child;
				}
			}
		}
		
		for(int i = 0; i < IsSpawnUsed.Count; i++)
		{
			IsSpawnUsed[i] = false;
		}
		
		isStarted = true;
	}

	void Update()
	{
		if(!isStarted)
			return;

		for (int i = 0; i < allSpawns.Count; i++)
		{
			if (!IsSpawnUsed[i] && allSpawns[i].SpawnAt /prodK < Time.time - startTime)
			{
				Spawn(allSpawns[i]);
				IsSpawnUsed[i] = true;
			}
		}
	}


	private void Spawn(AnimSpawn spawn)
	{
		GameObject spawnGO;
		if (spawn.AttachToTransform != null)
		{
			// Linked spawns become children of the attach point and follow it, with LocalOffset as
			// their exact local position. Unlinked ones start at its world position, and the
			// offset is added on top.
			if (spawn.IsLinked)
			{
				spawnGO = Instantiate(spawn.SpawnPrefab, spawn.AttachToTransform);
				spawnGO.transform.localPosition = spawn.LocalOffset;
			}
			else
			{
				if (IsFatality)
				{
					spawnGO = Instantiate(spawn.SpawnPrefab, spawn.AttachToTransform.position, Quaternion.identity,
						FatalityTransform);
				}
				else
				{
					spawnGO = Instantiate(spawn.SpawnPrefab, spawn.AttachToTransform.position, Quaternion.identity);
				}
				spawnGO.transform.localPosition += spawn.LocalOffset;
			}
		}
		else
		{
			spawnGO = Instantiate(spawn.SpawnPrefab);
		}

		// A negative world x scale means the animation is mirrored, so the spawn is turned 180
		// degrees: RotationZ 30 becomes -150.
		if (FatalityTransform.lossyScale.x > 0)
		{
			spawnGO.transform.localRotation = Quaternion.Euler(0, 0, spawn.RotationZ);
		}
		else
		{
			spawnGO.transform.localRotation = Quaternion.Euler(0, 0, spawn.RotationZ - 180f);
		}

		ParticleSystem ps = spawnGO.GetComponent<ParticleSystem>();
		if (ps != null)
		{
			ps.collision.SetPlane(0, ParticlesCollisionPlane);
		}

		if (spawn.DestroyAfter > 0)
		{
			Destroy(spawnGO.gameObject, spawn.DestroyAfter);
		}

		// playOnLayer stays 0 after InitAndStart, so only GIF mode relayers, moving the whole
		// spawned hierarchy to layer 13, not to playOnLayer.
		if (playOnLayer != 0)
		{
			spawnGO.layer = 13;
			foreach (Transform tr in spawnGO.GetComponentsInChildren<Transform>(true))
			{
				tr.gameObject.layer = 13;
			}
		}
		
		allSpawnedGO.Add(spawnGO);
	}

	/// <summary>
	/// This ties every spawned object's lifetime to this component.
	/// </summary>
	private void OnDestroy()
	{
		foreach (GameObject go in allSpawnedGO)
		{
			Destroy(go);
		}
	}
}
