/*
 * Shows one part's damage stage and keeps its hit count in step with the BoxerController field
 * chosen by PartType. Reset reads the stored count and shows the matching sprite. OnHit advances
 * one stage and writes the count back, so damage carries over a later Reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DamageToParts : MonoBehaviour
{
	public BoxerController thisBoxer;
	
	public int HitCount;
	public List<Sprite> DamageProgression;
	
	private SpriteRenderer thisSR;
	
	public PartType thisPartType;
	public enum PartType{Body, R_Eye, L_Eye, Mouth, Nose}
	
	void Start()
	{
		thisSR = GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// The sprite index is the count minus one, so 3 hits show DamageProgression[2], 0 leaves the
	/// sprite unchanged, and 8 or more show the eighth stage.
	/// </summary>
	public void Reset()
	{
		
		// The renderer is fetched here too, so Reset works even if Start has not run yet.
		thisSR = GetComponent<SpriteRenderer>();
		
		switch(thisPartType)
		{
		case PartType.Body: HitCount = thisBoxer.BodyDamage; break;
		case PartType.R_Eye: HitCount = thisBoxer.R_EyeDamage; break;
		case PartType.L_Eye: HitCount = thisBoxer.L_EyeDamage; break;
		case PartType.Mouth: HitCount = thisBoxer.MouthDamage; break;
		case PartType.Nose: HitCount = thisBoxer.NoseDamage; break;
		}
		
		
		if(HitCount > 0 && HitCount < 8 && DamageProgression.Count >= HitCount)
		{
			thisSR.sprite = DamageProgression[HitCount-1];
		}
		else if(HitCount >= 8)
		{
			thisSR.sprite = DamageProgression[7];
		}
	
	}

	public void OnHit()
	{
		// The count stops at the list length, so extra hits change nothing, and an empty list
		// keeps the count as it was.
		if(HitCount < DamageProgression.Count)
		{
			HitCount ++;
			thisSR.sprite = DamageProgression[HitCount-1];
		}
		
		switch(thisPartType)
		{
		case PartType.Body: thisBoxer.BodyDamage = HitCount; break;
		case PartType.R_Eye: thisBoxer.R_EyeDamage = HitCount; break;
		case PartType.L_Eye: thisBoxer.L_EyeDamage = HitCount; break;
		case PartType.Mouth: thisBoxer.MouthDamage = HitCount; break;
		case PartType.Nose: thisBoxer.NoseDamage = HitCount; break;
		}
		
		
	}
}
