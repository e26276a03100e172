/*
 * Turns a beaten boxer into a loose physics body. OnDefeat stops AI and fist dragging on both
 * boxers, so neither can act. It then releases this boxer's ground joint from its TransformLerp,
 * makes the joint dynamic, and zeroes drag on the listed bodies so they fall and spin freely.
 */
using System.Collections.Generic;
using UnityEngine;

public class Defeat : MonoBehaviour
{
	public float PushForce;
	
	private BoxerController thisBoxer;
	private bool IsDying;
	private Rigidbody2D bodyRB;
	
	public List<Rigidbody2D> allRB;
	
	void Start()
	{
		thisBoxer = GetComponent<BoxerController>();
		bodyRB = thisBoxer.BodyCollider.GetComponent<Rigidbody2D>();
	}

	private void FixedUpdate()
	{
		if(IsDying)
		{
		}
	}

	public void OnDefeat()
	{
		IsDying = true;
		
		BattleController.instance.LeftBoxer.IsAI = false;
		BattleController.instance.RightBoxer.IsAI = false;

		// EndDrag comes before disabling, so a fist held at that moment is let go rather than left
		// mid-drag.
		BattleController.instance.LeftBoxer.RFistDraggable.EndDrag();
		BattleController.instance.LeftBoxer.RFistDraggable.enabled = false;
		BattleController.instance.LeftBoxer.LFistDraggable.EndDrag();
		BattleController.instance.LeftBoxer.LFistDraggable.enabled = false;
		
		BattleController.instance.RightBoxer.LFistDraggable.EndDrag();
		BattleController.instance.RightBoxer.LFistDraggable.enabled = false;
		BattleController.instance.RightBoxer.RFistDraggable.EndDrag();
		BattleController.instance.RightBoxer.RFistDraggable.enabled = false;
		
		// The lerp is switched off first so it no longer moves the joint once physics takes over.
		thisBoxer.GroundJoint.GetComponent<TransformLerp>().enabled = false;
		thisBoxer.GroundJoint.bodyType = RigidbodyType2D.Dynamic;
		
		foreach(Rigidbody2D rb2d in allRB)
		{
			rb2d.angularDrag = 0;
			rb2d.drag = 0;
		}

	}
}
