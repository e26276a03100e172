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
            // GetComponentInParent also checks this object first, so the search starts at the
            // parent.
            GetComponent<Image>().color = transform.parent.GetComponentInParent<Image>().color;
        }
        if (GetComponent<Text>())
        {
            GetComponent<Text>().color = GetComponentInParent<Image>().color;
        }
    }
}
