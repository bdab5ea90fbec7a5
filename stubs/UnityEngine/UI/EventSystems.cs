// Stand-in for Unity's UnityEngine.EventSystems (event system, pointer events, handler dispatch): a plain replacement that lets the game's code run.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public bool IsActive() => this != null && enabled && gameObject.activeInHierarchy;
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        protected EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        /// <summary>
        /// Only the screen position is kept here; Unity's PointerEventData also carries the pressed
        /// button, press and drag state, the current raycast and the objects entered and pressed.
        /// </summary>
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        internal int sortingOrder, depth;
    }

    public class EventSystem : UIBehaviour
    {
        // Enabled event systems in enabling order; the first one is current, as in Unity.
        internal static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        public static EventSystem current => s_Systems.Count > 0 ? s_Systems[0] : null;

        protected override void OnEnable() { base.OnEnable(); s_Systems.Add(this); }
        protected override void OnDisable() { s_Systems.Remove(this); base.OnDisable(); }

        // Asks every active GraphicRaycaster and sorts the hits front-most first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var r in FindObjectsOfType<GraphicRaycaster>())
                if (r.IsActive()) r.Raycast(eventData, raycastResults);
            // Only sortingOrder, then depth, decide the order here, both highest first; Unity's
            // raycast comparer also weighs the raycaster module, camera depth, sorting layer,
            // distance and index.
            raycastResults.Sort((a, b) => a.sortingOrder != b.sortingOrder ? b.sortingOrder.CompareTo(a.sortingOrder) : b.depth.CompareTo(a.depth));
        }
    }

    // Input itself reaches the UI through EngineHost.TapUI; this module only marks the event system as set up.
    public class StandaloneInputModule : UIBehaviour { }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        internal static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter((PointerEventData)d);
        internal static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit((PointerEventData)d);
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown((PointerEventData)d);
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp((PointerEventData)d);
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick((PointerEventData)d);

        // Handlers on the object: components implementing T, skipping disabled behaviours.
        static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (var c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.enabled)) list.Add(h);
            return list;
        }

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var list = Handlers<T>(target);
            foreach (var h in list)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogError(e); }
            }
            return list.Count > 0;
        }

        // The nearest object, from root up through its parents, that has a handler for T.
        internal static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        internal static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var go = GetEventHandler<T>(root);
            if (go != null) Execute(go, eventData, functor);
            return go;
        }
    }

    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        /// <summary>
        /// Every handler here has an empty body; Unity's EventTrigger runs the callbacks registered
        /// in its triggers list for the matching event type.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerClick(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnUpdateSelected(BaseEventData eventData) { }
    }
}
