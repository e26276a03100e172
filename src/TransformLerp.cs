using UnityEngine;

/// <summary>
/// Moves its transform toward the target each frame while enabled.
/// </summary>
public class TransformLerp : MonoBehaviour
{
    public Transform Target;
    public float Speed = 10f;

    private void Update()
    {
        if (Target != null)
        {
            transform.position = Vector3.Lerp(transform.position, Target.position, Speed * Time.deltaTime);
        }
    }
}
