/*
 * Turns a GameObject's EventTrigger events into delegate fields that receive the GameObject
 * itself. Get returns the listener already on the object or adds one, so callers can subscribe
 * with UIEventListener.Get(go).onClick += handler. Each overridden event calls its delegate only
 * when one is set, passing gameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIEventListener : EventTrigger
{

    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onUp;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;

    /// <summary>
    /// Reusing the existing component keeps repeated Get calls from stacking listeners, so handlers
    /// added through different calls share one set of delegates.
    /// </summary>
    static public UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    static public UIEventListener Get(Transform transform)
    {
        UIEventListener listener = transform.GetComponent<UIEventListener>();
        if (listener == null) listener = transform.gameObject.AddComponent<UIEventListener>();
        return listener;
    }

    /// <summary>
    /// These overrides do not call the base methods, so entries set up in EventTrigger's own
    /// trigger list are not run for these events.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) onClick(gameObject);

    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(gameObject);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(gameObject);
    }

    public override void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null) onSelect(gameObject);
    }

    /// <summary>
    /// The EventSystem sends this every frame while the object is selected, so onUpdateSelect fires
    /// once per frame.
    /// </summary>
    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (onUpdateSelect != null) onUpdateSelect(gameObject);

    }

}
