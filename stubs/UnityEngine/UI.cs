// Stands in for Unity's UI: UnityEngine.UI (Graphic, Image, Text, Button, InputField, GridLayoutGroup, LayoutRebuilder),
// UnityEngine.Events (UnityAction, UnityEvent) and UnityEngine.EventSystems (EventSystem, EventTrigger, ExecuteEvents).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0>
    {
        private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        /// <summary>
        /// The setter stores any value as given, while Unity's Image clamps fillAmount to the range
        /// 0 to 1.
        /// </summary>
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Button : MonoBehaviour
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : MonoBehaviour
    {
        /// <summary>
        /// Setting text here only stores the string, while Unity's InputField also applies its
        /// character limit and raises onValueChanged.
        /// </summary>
        public string text { get; set; } = "";
    }

    /// <summary>Places the active children in rows from the top-left: cellSize, spacing, columns fixed by constraintCount.</summary>
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);

        public Vector2 spacing { get; set; }

        public int constraintCount { get; set; } = 2;

        internal void Arrange()
        {
            if (!(transform is RectTransform container)) return;
            // Columns always come from constraintCount, as with Unity's FixedColumnCount
            // constraint, while Unity's default Flexible constraint fits as many columns as the
            // width allows; this stub also applies no padding, child alignment or start corner.
            int columns = constraintCount;
            int index = 0;
            foreach (Transform child in container.children)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform cell)) continue;
                int col = index % columns, row = index / columns;
                cell.anchorMin = cell.anchorMax = new Vector2(0f, 1f);
                cell.sizeDelta = cellSize;
                cell.anchoredPosition = new Vector2(col * (cellSize.x + spacing.x) + cell.pivot.x * cellSize.x,
                    -(row * (cellSize.y + spacing.y) + (1f - cell.pivot.y) * cellSize.y));
                index++;
            }
        }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            layoutRoot.GetComponent<GridLayoutGroup>()?.Arrange();
            foreach (Transform child in layoutRoot.children)
            {
                if (child is RectTransform rt) ForceRebuildLayoutImmediate(rt);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// Nothing sets this, so it is always null in this stub, while Unity gives the scene's
        /// active EventSystem, if there is one.
        /// </summary>
        public static EventSystem current { get; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public enum EventTriggerType
    {
        PointerDown = 2,
        PointerUp = 3
    }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; set; } = new List<Entry>();

        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == id) entry.callback?.Invoke(eventData);
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);

        public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);

        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);

        /// <summary>Calls the handler on every active component of the object implementing T; an exception is logged, as Unity does.</summary>
        public static void Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            foreach (Component c in target.components.ToArray())
            {
                if (!(c is T handler) || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
                try
                {
                    functor(handler, eventData);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
