/*
 * Plays a timed series of Perlin-noise shakes on a camera and a background transform once
 * InitShake starts the clock. Each Shake waits until shakeTime seconds have passed since StartTime
 * and then runs for Duration. When it ends, both transforms return to their rest positions and the
 * shake is marked used. The background moves opposite to the camera, scaled by its own x scale.
 * InitShake must run first, because it sets the timers, the background transform and its depth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// shakeTime is counted from InitShake, and a larger ShakeRate slows the noise because the code
/// divides time by it.
/// </summary>
[Serializable]
public class Shake
{
	public float shakeTime;
	
	public float Duration;
	public float Force;
	public float ShakeRate;
}

public class CameraShaker : MonoBehaviour
{
	public List<Shake> allShakes;
	/// <summary>
	/// Indexed in parallel with allShakes and never reset here, so it needs one entry per shake.
	/// </summary>
	public List<bool> isUsed;
	private List<float> timeLeft;

	public Transform CameraTransform;
	public Transform BackgroundTransform;
	public Transform SecondTransform;
	public Vector3 StartPosition;
	public Quaternion StartRotation;
	public float CameraZPos;
	public float BackZPos;
	public AnimationCurve effect;
	public float StartTime;

	private bool isStarted;

	private float lastPosTime;

	private Vector3 newPos;

	void Start()
	{
		// Depth is kept apart from the rest position so camera and background can each add their
		// own z.
		StartPosition =new Vector3(CameraTransform.position.x, CameraTransform.position.y, 0);
		StartRotation = CameraTransform.rotation;
		CameraZPos = CameraTransform.position.z;

	}

	void Update()
	{
		if(!isStarted)
			return;
		
		for(int i = 0; i < allShakes.Count; i++)
		{
			if(!isUsed[i] && allShakes[i].shakeTime < Time.time - StartTime)
			{
				if(timeLeft[i] > 0)
				{

					// Each axis samples the noise with its own multiplier, 13 and 21, so x and y
					// don't move together, and subtracting 0.5 centres each offset on zero.
					Vector3 perlin = new Vector3(Mathf.PerlinNoise(Time.time * (1f/ allShakes[i].ShakeRate) * 13, 0) -0.5f,
					                             Mathf.PerlinNoise(0, Time.time * (1f/ allShakes[i].ShakeRate)* 21)- 0.5f,
					                             0);
					// The curve takes progress from 0 to 1: with Duration 0.5 and 0.2 s left, it
					// is evaluated at 0.6.
					CameraTransform.localPosition = (StartPosition +  new Vector3(0,0, CameraZPos)) +  (perlin *allShakes[i].Force * effect.Evaluate(1- timeLeft[i] / allShakes[i].Duration));
					BackgroundTransform.localPosition = (StartPosition +  new Vector3(0,0, BackZPos)) -  (perlin *allShakes[i].Force * effect.Evaluate(1- timeLeft[i] / allShakes[i].Duration)* BackgroundTransform.localScale.x);
					
					timeLeft[i] -= Time.deltaTime;
					
				}
				else
				{
					timeLeft[i] = 0;
					CameraTransform.localPosition = StartPosition +  new Vector3(0,0, CameraZPos);
					BackgroundTransform.localPosition = StartPosition +  new Vector3(0,0, BackZPos);
					isUsed[i] = true;
				}
			}
		}
	}

	public void InitShake()
	{
		isStarted = true;
		StartTime = Time.time;
		BackgroundTransform = FatalityAnimationController.instance.BackgroundTransform.GetComponentInChildren<DragonBones.UnityArmatureComponent>().transform;
		BackZPos = BackgroundTransform.position.z;
		
		timeLeft = new List<float>();
		foreach(Shake shake in allShakes)
		{
			timeLeft.Add(shake.Duration);
		}
	}

}
