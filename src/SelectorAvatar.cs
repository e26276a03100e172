/*
 * Holds a character slot's skin number and the Image references it shows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
public class SelectorAvatar : MonoBehaviour {

    public int skinNo;
	public Image PurchasedImage;
	public Image BackPlate;
	public Image SkinImage;
	public Image Player1;
	public Image Player2;
    public Image NewSign;
}
