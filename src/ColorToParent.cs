using UnityEngine;
using UnityEngine.UI;

public class ColorToParent : MonoBehaviour
{
    void Start()
    {
    }
    /// <summary>
    /// The colour is copied every frame so this element follows its parent Image, including tint
    /// changes.
    /// </summary>
    void Update()
    {
        if (GetComponent<Image>())
        {
            // GetComponentInParent also checks this object first, so an Image here copies its own
            // colour.
            GetComponent<Image>().color = GetComponentInParent<Image>().color;
        }
        if (GetComponent<Text>())
        {
            GetComponent<Text>().color = GetComponentInParent<Image>().color;
        }
    }
}
