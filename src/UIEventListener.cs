/*
 * Lets code attach callbacks to a UI object without writing a handler script. Get returns the
 * listener already on the object or adds one, so repeated calls share one component.
 * OnPointerClick, called by the EventSystem, invokes onClick with the listener's own GameObject
 * and does nothing while onClick is null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIEventListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onUp;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;
    public VoidDelegate onDrag;
    public VoidDelegate onMove;

    public delegate void UIBoolDelegate(GameObject go, bool state);
    public delegate void UIFloatDelegate(GameObject go, float delta);
    public delegate void UIKeyCodeDelegate(GameObject go, KeyCode key);
    public delegate void UIObjectDelegate(GameObject go, GameObject obj);
    public delegate void UIVectorDelegate(GameObject go, Vector2 delta); 
    /// <summary>
    /// Assigning onClick on the returned listener replaces any earlier handler; += keeps both.
    /// </summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
    public static UIEventListener Get(Transform transform)
    {
        UIEventListener listener = transform.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = transform.gameObject.AddComponent<UIEventListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
            onClick(gameObject);
    }
}
