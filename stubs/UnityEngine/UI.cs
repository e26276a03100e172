// Stand-in for the Unity engine (no rendering, physics or sound): UI components, drag events and
// UnityEvent. Nothing is drawn; the scroll view and the layout group only move transforms.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;

        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        // Sprites have no size here, so there is nothing to resize.
        public void SetNativeSize()
        {
        }
    }

    public class ScrollRect : Behaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content { get; set; }

        // No inertia: the content stops when the drag stops.
        public Vector2 velocity { get; set; }

        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData) => content.position = content.position + new Vector3(eventData.delta.x, 0, 0);

        public void OnEndDrag(PointerEventData eventData)
        {
        }
    }

    public class HorizontalLayoutGroup : Behaviour
    {
        public float spacing { get; set; }

        private void LateUpdate()
        {
            Layout();
        }

        // Places the active children one spacing apart along x, keeping their y and z.
        internal void Layout()
        {
            int index = 0;
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Vector3 p = child.localPosition;
                    child.localPosition = new Vector3(index * spacing, p.y, p.z);
                    index++;
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class EventSystem : Behaviour
    {
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 delta { get; set; }

        public Vector2 position { get; set; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [System.Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);


        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }
}
