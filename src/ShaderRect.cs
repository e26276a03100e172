/*
 * Each frame, sends targetRect's horizontal span to targetMat as _MinX and _MaxX, scaled by
 * ReferencedRect's width.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine.Events;

public class ShaderRect : MonoBehaviour {

    public Material targetMat;
    public RectTransform ReferencedRect;
    public RectTransform targetRect;

    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        Vector3[] position = new Vector3[4];
        Vector3[] positionRef = new Vector3[4];
        targetRect.GetWorldCorners(position);
        ReferencedRect.GetWorldCorners(positionRef);
        // size is the width of the reference rect's top edge. Each x is shifted by half of size
        // and divided by it, so with size 1000 a left edge at -200 gives 0.3.
        float size = ((positionRef[2].x) - (positionRef[1].x));
        targetMat.SetFloat("_MinX", ((position[0].x+size/2) / size));
        targetMat.SetFloat("_MaxX", ((position[2].x+size/2) / size));
    }
}
