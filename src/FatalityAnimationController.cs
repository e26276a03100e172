using DragonBones;
using UnityEngine;

/// <summary>
/// Holds the fatality animations and the background they play over.
/// </summary>
public class FatalityAnimationController : MonoBehaviour
{
    public static FatalityAnimationController instance;

    public Transform BackgroundTransform;
    public UnityArmatureComponent FatalityAnimator;
    public UnityArmatureComponent PreFatalityAnimator;

    private void Awake()
    {
        instance = this;
    }
}
