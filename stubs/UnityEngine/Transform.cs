// Stand-in for the Unity engine: Transform and RectTransform (every Transform here is a RectTransform).
// World position = parent's world position + local position; rotation and scale stay out of that sum.
// Own code, written from the game's callers.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition;
        Vector3 m_LocalEulerAngles;
        Vector3 m_LocalScale = Vector3.one;

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return m_Parent != null ? m_Parent.children.IndexOf(this) : Scene.roots.IndexOf(gameObject);
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            Detach();
            if (newParent == null) Scene.roots.Add(gameObject); else Attach(newParent);
            if (worldPositionStays) position = world;
            Scene.ActivationChanged(gameObject, wasActive);
        }

        internal void Detach()
        {
            if (m_Parent != null) m_Parent.children.Remove(this); else Scene.roots.Remove(gameObject);
            m_Parent = null;
        }

        internal void Attach(Transform newParent)
        {
            Scene.roots.Remove(gameObject);
            m_Parent = newParent;
            newParent.children.Add(this);
        }

        internal virtual void CopyFrom(Transform source)
        {
            m_LocalPosition = source.m_LocalPosition;
            m_LocalEulerAngles = source.m_LocalEulerAngles;
            m_LocalScale = source.m_LocalScale;
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
            set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalEulerAngles; }
            set { m_LocalEulerAngles = value; }
        }

        public Vector3 eulerAngles
        {
            // World Euler angles are the plain sum up the chain, while Unity composes rotations as
            // quaternions, so the results differ once parent and child turn about different axes.
            get { return m_Parent == null ? m_LocalEulerAngles : m_Parent.eulerAngles + m_LocalEulerAngles; }
            set { m_LocalEulerAngles = m_Parent == null ? value : value - m_Parent.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(m_LocalEulerAngles); }
            set { m_LocalEulerAngles = value.eulerAngles; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public void Rotate(Vector3 eulers)
        {
            // Adds onto the local Euler angles, where Unity's Rotate composes a quaternion turn in
            // local space.
            m_LocalEulerAngles += eulers;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        internal override void CopyFrom(Transform source)
        {
            base.CopyFrom(source);
            var rect = (RectTransform)source;
            sizeDelta = rect.sizeDelta;
            pivot = rect.pivot;
        }

        public Vector2 anchoredPosition
        {
            // This is the local position itself; in Unity the two match only when the anchors meet
            // at the parent's pivot.
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); }
        }

        /// <summary>The lower left corner relative to the anchor; setting it keeps offsetMax.</summary>
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                Vector2 max = offsetMax;
                sizeDelta = max - value;
                anchoredPosition = value + Vector2.Scale(sizeDelta, pivot);
            }
        }

        /// <summary>The upper right corner relative to the anchor; setting it keeps offsetMin.</summary>
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                Vector2 min = offsetMin;
                sizeDelta = value - min;
                anchoredPosition = min + Vector2.Scale(sizeDelta, pivot);
            }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>A screen point is a world point here, so the result is the point less the rect's position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // cam is ignored here; Unity uses it to map the screen point into the rectangle's
            // plane.
            localPoint = rect == null ? screenPoint : screenPoint - (Vector2)rect.position;
            return rect != null;
        }
    }
}
