// Stand-in for the Unity engine: the UI components. They keep their values and raise their
// events as Unity's do; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Imitates Unity's UI components as value holders: a click raises a Button's onClick or flips
    /// a Toggle, toggles sharing a group switch one another off, an input field filters its text
    /// and mirrors it into a Text label, and a scroll rect moves its content on a vertical drag.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
        Color tint = Color.white;
        public Color color { get { return tint; } set { tint = value; } }
    }

    public class Text : Graphic
    {
        string content = "";
        int size = 14;
        TextAnchor anchor;
        public string text { get { return content; } set { content = value ?? ""; } }
        public int fontSize { get { return size; } set { size = value; } }
        public TextAnchor alignment { set { anchor = value; } }
    }

    public class Image : Graphic
    {
        Sprite image, shown;
        public Sprite sprite { get { return image; } set { image = value; } }
        public Sprite overrideSprite { set { shown = value; } }
    }

    public class RawImage : Graphic
    {
        Texture image;
        public Texture texture { get { return image; } set { image = value; } }
    }

    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        bool canInteract = true;
        public bool interactable { get { return canInteract; } set { canInteract = value; } }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Select makes this the EventSystem's
        /// selected object.
        /// </summary>
        public void Select() { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return clicked; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here, unlike Unity, which responds only to the left button
            // and also needs the component to be active.
            if (interactable) clicked.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        internal ToggleGroup toggleGroup;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (toggleGroup != null && gameObject.activeInHierarchy && !value && !toggleGroup.allowSwitchOff && on && !toggleGroup.Others(this).Any(t => t.on)) return;
                if (on == value) return;
                on = value;
                if (on && toggleGroup != null) toggleGroup.NotifyToggleOn(this);
                onValueChanged.Invoke(on);
            }
        }

        public ToggleGroup group
        {
            set
            {
                toggleGroup = value;
                if (value != null && on) value.NotifyToggleOn(this);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) isOn = !isOn;
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        internal IEnumerable<Toggle> Others(Toggle t)
        {
            var all = new List<Toggle>();
            Members(t.gameObject.RootObject().transform, all);
            return all.Where(o => o != t);
        }

        void Members(Transform node, List<Toggle> found)
        {
            foreach (var c in node.gameObject.components) if (c is Toggle o && o.toggleGroup == this && !o.destroyed) found.Add(o);
            foreach (Transform child in node) Members(child, found);
        }

        internal void NotifyToggleOn(Toggle t)
        {
            foreach (var other in Others(t).ToArray()) other.isOn = false;
        }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard = 0, IntegerNumber = 2, DecimalNumber = 3, Password = 7 }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        string content = "";
        ContentType type;
        Text label;
        int limit;
        TouchScreenKeyboardType keyboard;
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        /// <summary>Set as typing would: past characterLimit it is cut, and a number field keeps only what a number may hold.</summary>
        public string text
        {
            get { return content; }
            set
            {
                string v = value ?? "";
                if (type == ContentType.IntegerNumber) v = new string(v.Where((c, i) => char.IsDigit(c) || (c == '-' && i == 0)).ToArray());
                if (type == ContentType.DecimalNumber) v = new string(v.Where((c, i) => char.IsDigit(c) || c == '.' || (c == '-' && i == 0)).ToArray());
                if (limit > 0 && v.Length > limit) v = v.Substring(0, limit);
                if (v == content) return;
                content = v;
                ShowText();
                onValueChanged.Invoke(content);
            }
        }

        public ContentType contentType { get { return type; } set { type = value; ShowText(); } }
        public Text textComponent { get { return label; } set { label = value; ShowText(); } }
        /// <summary>
        /// Always false in this stub, unlike Unity, where it is true while the field is being
        /// edited.
        /// </summary>
        public bool isFocused { get { return false; } }
        public int characterLimit { set { limit = value; } }
        public TouchScreenKeyboardType keyboardType { set { keyboard = value; } }

        void ShowText()
        {
            if (label != null) label.text = type == ContentType.Password ? new string('*', content.Length) : content;
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        List<OptionData> list = new List<OptionData>();
        public List<OptionData> options { get { return list; } }
    }

    /// <summary>
    /// The content follows a vertical drag, held between its ends (Unity's elastic pull past an end
    /// left out). The position is Unity's: 1 with the content's top at the viewport's top, 0 with its
    /// bottom at the viewport's bottom; content no taller than its viewport gives 1 pulled down, 0
    /// otherwise. Nothing is laid out: the heights are the sizes the layout gave.
    /// </summary>
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        RectTransform contentRect, viewportRect;
        bool horizontalScroll = true;
        Vector2 speed;
        float vertical = 1, dragStart, startPosition;
        ScrollRectEvent changed = new ScrollRectEvent();

        public RectTransform content { get { return contentRect; } set { contentRect = value; } }
        public RectTransform viewport { get { return viewportRect; } set { viewportRect = value; } }
        /// <summary>
        /// Stored but never read; a drag only ever moves the content vertically.
        /// </summary>
        public bool horizontal { set { horizontalScroll = value; } }
        /// <summary>
        /// Stored but never applied, unlike Unity, which keeps moving the content by its velocity
        /// after a drag ends.
        /// </summary>
        public Vector2 velocity { get { return speed; } set { speed = value; } }
        public ScrollRectEvent onValueChanged { get { return changed; } }

        public float verticalNormalizedPosition
        {
            get { return vertical; }
            set
            {
                if (vertical == value) return;
                vertical = value;
                changed.Invoke(new Vector2(0, value));
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            dragStart = eventData.position.y;
            startPosition = vertical;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            float range = contentRect.rect.height - viewportRect.rect.height, moved = eventData.position.y - dragStart;
            verticalNormalizedPosition = range > 0 ? Math.Clamp(startPosition - moved / range, 0, 1) : moved < 0 ? 1 : 0;
            contentRect.anchoredPosition = new Vector2(contentRect.anchoredPosition.x, (1 - vertical) * Math.Max(range, 0));
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class LayoutElement : MonoBehaviour
    {
        float prefHeight = -1, prefWidth = -1, mWidth = -1, mHeight = -1;
        public float preferredHeight { get { return prefHeight; } set { prefHeight = value; } }
        public float preferredWidth { set { prefWidth = value; } }
        public float minWidth { set { mWidth = value; } }
        public float minHeight { get { return mHeight; } set { mHeight = value; } }
    }

    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        FitMode fit;
        public FitMode verticalFit { get { return fit; } set { fit = value; } }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        bool expandHeight = true;
        public bool childForceExpandHeight { set { expandHeight = value; } }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : MonoBehaviour { }
}
