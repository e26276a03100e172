using DragonBones;
using UnityEngine;

/// <summary>
/// The fighter shown in the main menu: wears the selected skin and stands on the title screen or
/// beside the fight result.
/// </summary>
public class MenuBoxerSkin : MonoBehaviour
{
    public static MenuBoxerSkin instance;

    public UnityArmatureComponent thisAnimator;
    public Vector3 TitlePosition;
    public Vector3 ResultPosition;

    private void Awake()
    {
        instance = this;
    }

    public void SetSkin(int skinNo)
    {
        foreach (Transform part in thisAnimator.transform)
        {
            MeshRenderer meshRenderer = part.GetComponent<MeshRenderer>();
            meshRenderer.material = AssetBundles_Manager.instance.allBoxers.LoadAsset<Material>("Assets/InBundles/boxer" + skinNo + "/" + part.name + ".mat");
        }
    }

    public void SetPosition(bool onTitle)
    {
        transform.localPosition = onTitle ? TitlePosition : ResultPosition;
    }
}
