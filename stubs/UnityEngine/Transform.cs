// Stand-in for the Unity engine (no rendering, physics or sound): Transform and RectTransform.
// World position is the parent's position plus the local position (no parent rotation or scale).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent link and a child list for each transform. World position is built by adding
    /// along the parent chain and world rotation by multiplying along it. Every SetParent calls
    /// Engine.Refresh, and any HorizontalLayoutGroup on a changed parent is laid out again.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public int childCount => children.Count;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set
            {
                if (parentTransform == null)
                {
                    localRotation = value;
                }
                else
                {
                    Quaternion p = parentTransform.rotation;
                    localRotation = new Quaternion(-p.x, -p.y, -p.z, p.w) * value;
                }
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform t = parentTransform; t != null; t = t.parentTransform)
                {
                    s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
                }
                return s;
            }
        }

        public Vector3 right => rotation * Vector3.right;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if ((object)p != parentTransform)
            {
                parentTransform?.children.Remove(this);
                ChildrenChanged(parentTransform);
                parentTransform = p;
                p?.children.Add(this);
                ChildrenChanged(p);
            }
            // Unity also adjusts localScale to keep the world scale, whereas this stub keeps only
            // position and rotation.
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            Engine.Refresh(gameObject);
        }

        public Transform GetChild(int index) => children[index];

        public int GetSiblingIndex()
        {
            if (parentTransform == null)
            {
                return Engine.gameObjects.Where(g => g.transform.parentTransform == null).ToList().IndexOf(gameObject);
            }
            return parentTransform.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform is left where it is, whereas Unity reorders root objects in the
            // scene.
            if (parentTransform != null)
            {
                List<Transform> siblings = parentTransform.children;
                siblings.Remove(this);
                siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
                ChildrenChanged(parentTransform);
            }
        }

        // A layout group lays its children out as soon as they change, as Unity does before the
        // next frame.
        private static void ChildrenChanged(Transform t)
        {
            UI.HorizontalLayoutGroup layout = t == null ? null : t.GetComponent<UI.HorizontalLayoutGroup>();
            if (layout != null)
            {
                layout.Layout();
            }
        }

        // Over a copy, so a loop may reparent or destroy children.
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; }

        // Pivot in the middle: the rect is centred on the transform's position.
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        /// <summary>
        /// Unlike Unity's, these corners ignore rotation and scale.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Vector3 p = position;
            Rect r = rect;
            fourCornersArray[0] = p + new Vector3(r.x, r.y, 0);
            fourCornersArray[1] = p + new Vector3(r.x, r.y + r.height, 0);
            fourCornersArray[2] = p + new Vector3(r.x + r.width, r.y + r.height, 0);
            fourCornersArray[3] = p + new Vector3(r.x + r.width, r.y, 0);
        }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
    }
}
