/*
 * Stand-in for Unity's UI, events and event system (not Unity itself): only the members the
 * scripts call. The host delivers pointer events by calling the handlers and clicks by invoking
 * a Button's onClick.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Image : Behaviour {
        public Sprite sprite;
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Behaviour {
        public string text = "";
    }

    public class Toggle : Behaviour {
        public bool isOn = true;
    }

    public class Button : Behaviour {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ScrollRect : Behaviour { }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    /// <summary>Calls its inspector-set (persistent) targets' public methods, then the listeners added at run time.</summary>
    public class UnityEvent {
        internal List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke() {
            foreach (var call in persistent.ToArray())
                if (call.Key != null) call.Key.GetType().GetMethod(call.Value).Invoke(call.Key, null);
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public Vector2 delta;
        public bool dragging;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
