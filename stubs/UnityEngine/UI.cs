// Stand-in for the Unity engine's UI: Graphic, Image, Text, Button, Scrollbar, InputField, UnityEvent,
// and the EventSystems pointer interfaces. Nothing is drawn; the values are kept for the game and the host.
// Own code, written from the game's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Material material;

        /// <summary>
        /// Only stores the value in this stub; Unity's Graphic also marks its vertices dirty
        /// whenever the color changes.
        /// </summary>
        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        /// <summary>
        /// Both dirty calls are empty here, so nothing is rebuilt. Unity schedules a mesh rebuild
        /// for the vertex call and a layout rebuild for the layout call.
        /// </summary>
        public virtual void SetVerticesDirty()
        {
        }

        public virtual void SetLayoutDirty()
        {
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        [SerializeField] protected string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value) return;
                m_Text = value ?? string.Empty;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
