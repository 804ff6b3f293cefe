// Stand-in for NGUI (Tasharen's UI library): events. UIEventListener, UIButton and UIEventTrigger answer the
// OnClick / OnPress / OnDrag messages that a tap sends (the host's "click" command); EventDelegate holds a callback (or a call bound in the scene);
// UICamera keeps the static state the scripts read.
using System.Collections.Generic;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    // a call the scene binds in the inspector (target, method, parameters), written as the console's "<Component> <method> [args]"
    public EventDelegate(string call)
    {
        mCallback = () =>
        {
            string result = Host.Command("call " + call);
            if (result != "ok") Debug.Log(result);
        };
    }

    public void Execute()
    {
        if (mCallback != null) mCallback();
    }

    // runs every delegate of the list (over a copy: a callback may change the list)
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
            if (del != null) del.Execute();
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    [SerializeField] string mNormalSprite;

    // the sprite shown when not pressed: set on the UISprite of the button's object
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }

    // a disabled button ignores taps
    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

// the UI camera; currentCamera is the camera of the last UICamera woken, unless a script sets it
public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;
    public static GameObject selectedObject;
    public delegate void VoidDelegate(GameObject go);
    public static VoidDelegate onClick;     // every click, before the object's own OnClick

    void Awake()
    {
        Camera cam = GetComponent<Camera>();
        if (cam != null) currentCamera = cam;
    }
}

// a button that sends the message named in the inspector (functionName) to its target on a tap
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (enabled) target.SendMessage(functionName, gameObject);
    }
}
