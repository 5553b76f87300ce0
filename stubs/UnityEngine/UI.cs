// Stands in for the Unity engine: UI components hold their values; UnityEvent listeners run when a
// control's value changes, and a tap on an active, interactable button runs its onClick. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action a) { listeners.Add(a); }
        public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> a) { listeners.Add(a); }
        public void Invoke(T v) { foreach (Action<T> a in listeners.ToArray()) a(v); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear() { }
    }

    public abstract class Graphic : Behaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public virtual Color color { get; set; } = Color.white;
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        float fill = 1;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, EventSystems.IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        // A tap runs the listeners only on an active, interactable button.
        public void OnPointerClick(EventSystems.PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : Events.UnityEvent<float> { }
        float current;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public bool wholeNumbers { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float normalizedValue { get { return maxValue == minValue ? 0 : (current - minValue) / (maxValue - minValue); } }
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : Events.UnityEvent<int> { }
        int current;
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public int value
        {
            get { return current; }
            set
            {
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
    }
}
