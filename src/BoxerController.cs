using UnityEngine;

/// <summary>
/// One boxer of the fight: damage per part, AI flag, fists and ground joint.
/// </summary>
public class BoxerController : MonoBehaviour
{
    public int BodyDamage;
    public int R_EyeDamage;
    public int L_EyeDamage;
    public int MouthDamage;
    public int NoseDamage;

    public bool IsAI;

    public FistDraggable RFistDraggable;
    public FistDraggable LFistDraggable;

    public GameObject BodyCollider;
    public Rigidbody2D GroundJoint;
}
