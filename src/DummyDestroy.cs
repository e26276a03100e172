/*
 * Tints all of a dummy's sprites one random colour at start. DestroyJoints then breaks the dummy
 * apart by removing its fixed joints and pushing each body along its own right direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DummyDestroy : MonoBehaviour
{
	public float ForceMult;

    public List<FixedJoint2D> allJoints;
	public List<Rigidbody2D> allBodies;
	public List<SpriteRenderer> allSprites;

	void Start()
	{
		// Saturation from 0.3 to 0.5 at full brightness gives a light colour, and sharing it keeps
		// the dummy one colour.
		Color RandColor = Color.HSVToRGB(UnityEngine.Random.Range(0f,1f), UnityEngine.Random.Range(0.3f,0.5f), 1);
		foreach(SpriteRenderer sr in allSprites)
		{
			sr.color = RandColor;
		}
	}

	public void DestroyJoints()
	{
		foreach(FixedJoint2D joint in allJoints)
		{
			Destroy(joint);
		}

		foreach(Rigidbody2D body in allBodies)
		{
             body.AddForce(body.transform.right * ForceMult, ForceMode2D.Impulse);
             // Each freed piece moves to the L_Body layer, which changes what it collides with.
             body.gameObject.layer = LayerMask.NameToLayer("L_Body");
        }

	}
}
