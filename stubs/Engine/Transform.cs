// Stand-in for Unity's Transform and RectTransform: a hierarchy where a world position is the
// parent's world position plus the local position (parents' rotation and scale are ignored).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionValue;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;

        internal virtual void CopyFrom(Transform other)
        {
            localPositionValue = other.localPositionValue;
            localRotationValue = other.localRotationValue;
            localScaleValue = other.localScaleValue;
        }

        public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
        /// <summary>
        /// rotation returns the local rotation here, and forward follows it; Unity's rotation is
        /// the world rotation built up through the parents.
        /// </summary>
        internal Quaternion rotation { get { return localRotationValue; } set { localRotationValue = value; } }
        public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 position
        {
            get { return parentRef == null ? localPositionValue : parentRef.position + localPositionValue; }
            set { localPositionValue = parentRef == null ? value : value - parentRef.position; }
        }

        public Transform parent { get { return parentRef; } set { SetParent(value, true); } }

        public Transform root { get { return parentRef == null ? this : parentRef.root; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            Engine.ChangeLive(gameObject, () =>
            {
                if (parentRef != null) parentRef.children.Remove(this);
                parentRef = newParent;
                if (newParent != null) newParent.children.Add(this);
            });
            if (worldPositionStays) position = world;
        }

        /// <summary>
        /// Translate moves along world axes here, whereas Unity's Translate(x, y, z) moves along
        /// the object's own axes by default.
        /// </summary>
        public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }
    }

    public class RectTransform : Transform
    {
        Vector2 offsetMinValue, offsetMaxValue;
        public Vector2 sizeDelta, anchorMin, anchorMax;

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r)
            {
                sizeDelta = r.sizeDelta; anchorMin = r.anchorMin; anchorMax = r.anchorMax;
                offsetMinValue = r.offsetMinValue; offsetMaxValue = r.offsetMaxValue;
            }
        }

        public Vector2 anchoredPosition
        {
            // anchoredPosition is just localPosition here, unlike Unity, where it is measured from
            // the anchors.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin { get { return offsetMinValue; } set { offsetMinValue = value; sizeDelta = offsetMaxValue - offsetMinValue; } }
        public Vector2 offsetMax { get { return offsetMaxValue; } set { offsetMaxValue = value; sizeDelta = offsetMaxValue - offsetMinValue; } }
    }
}
