/*
 * Asset that holds a set of DragonBones texture atlases for use from the editor.
 */
using UnityEngine;
using DragonBones;

public class DragonBonesAtlas : ScriptableObject
{
	public UnityDragonBonesData.TextureAtlas[] thisAtlases;
}
