/*
 * Passes the parent's sibling index to CharacterSelection.AvatarClicked as the clicked slot.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
public class SendSiblingIndexToCharSelector : MonoBehaviour {

    public void SendIndex()
    {
        CharacterSelection.instance.AvatarClicked(transform.parent.GetSiblingIndex());
    }
}
