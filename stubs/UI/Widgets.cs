// Stand-in for the UnityEngine.UI widgets the scripts use: Text, Image, Button, ScrollRect
// (plain MonoBehaviours here; in Unity they derive from UIBehaviour/Graphic/Selectable).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Material material;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        float ScrollRange
        {
            get
            {
                var view = transform as RectTransform;
                return content == null ? 0 : Mathf.Max(0, content.sizeDelta.x - (view != null ? view.sizeDelta.x : 0));
            }
        }

        // Unity's content position as 0..1 across the scrollable width.
        public float horizontalNormalizedPosition
        {
            get { float r = ScrollRange; return r > 0 ? -content.anchoredPosition.x / r : 0; }
            set
            {
                if (content != null)
                    content.anchoredPosition = new Vector2(-value * ScrollRange, content.anchoredPosition.y);
                // Fires onValueChanged at once with (value, 0); Unity raises it later in the
                // frame, from LateUpdate, with the whole normalized position.
                onValueChanged.Invoke(new Vector2(value, 0));
            }
        }
    }
}
