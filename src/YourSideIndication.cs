/*
 * Hides this indicator object right away for AI boxers and hot-seat or tutorial battles, otherwise
 * after 2.5 seconds.
 */
using UnityEngine;


public class YourSideIndication : MonoBehaviour {

	public BoxerController thisBoxer;
	// Use this for initialization
	void Start () {
		if(thisBoxer.IsAI || BattleController.instance.IsHotSeat || BattleController.instance.IsTutorial)
		{
			Deactivate();
		}
		else
		{
			// Invoke finds Deactivate by its name string, so renaming that method silently stops
			// the delayed hide.
			Invoke("Deactivate",2.5f);
		}
		
	}
	
	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
