using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A fist the player drags to punch.
/// </summary>
public class FistDraggable : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public bool IsDragging;

    public void OnBeginDrag(PointerEventData eventData)
    {
        IsDragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        EndDrag();
    }

    /// <summary>
    /// Ends a drag in progress.
    /// </summary>
    public void EndDrag()
    {
        IsDragging = false;
    }
}
