using UnityEngine;

/// <summary>
/// The fight scene's sides: which boxer is the player's and which skin stands on the left.
/// </summary>
public class BattleController : MonoBehaviour
{
    public static BattleController instance;

    public bool IsLeftPlayer;
    public bool IsRightPlayer;
    public bool IsTutorial;
    public BoxerController LeftBoxer;
    public BoxerController RightBoxer;

    public int LeftBoxerSkin
    {
        get { return BoxerSpriteInfo.instance.L_SkinNumber; }
    }

    public bool IsHotSeat
    {
        get { return Saver.isHotSeat; }
    }

    private void Awake()
    {
        instance = this;
    }
}
