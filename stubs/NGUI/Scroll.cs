// Stand-in for NGUI (Tasharen's UI library): UIScrollView and UIDragScrollView (a drag moves the scroll view),
// UIGrid (lays out its children in cells), UIProgressBar and UISlider (keep a value 0..1).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public bool disableDragIfFits;
    public Vector3 currentMomentum = Vector3.zero;
    bool mDragging;
    bool mStartKept;
    Vector3 mStartPos;

    public bool isDragging { get { return mDragging; } }

    // NGUI keeps a scroll view on a panel: one is added when the object has none
    public UIPanel panel
    {
        get
        {
            UIPanel p = GetComponent<UIPanel>();
            return p != null ? p : gameObject.AddComponent<UIPanel>();
        }
    }

    void Awake()
    {
        KeepStart();
    }

    void KeepStart()
    {
        if (mStartKept) return;
        mStartKept = true;
        mStartPos = transform.localPosition;
    }

    // back to where the content started, at rest
    public void ResetPosition()
    {
        KeepStart();
        transform.localPosition = mStartPos;
        currentMomentum = Vector3.zero;
    }

    internal void Press(bool pressed)
    {
        KeepStart();
        mDragging = pressed;
        if (!pressed) currentMomentum = Vector3.zero;
    }

    internal void Drag(Vector2 delta)
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(p.x + delta.x, p.y + delta.y, p.z);
        currentMomentum = new Vector3(delta.x, delta.y, 0f);
    }
}

// pressing and dragging this object drags its scroll view
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void OnPress(bool pressed) { if (scrollView != null) scrollView.Press(pressed); }
    void OnDrag(Vector2 delta) { if (scrollView != null) scrollView.Drag(delta); }
}

// Reposition puts the active children in one line of cells cellWidth apart, left to right in child order.
// It runs at Start and on the next Update after repositionNow is set.
public class UIGrid : UIWidgetContainer
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow) Reposition();
    }

    public void Reposition()
    {
        repositionNow = false;
        int cell = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) t.localPosition = new Vector3(cellWidth * cell++, 0f, t.localPosition.z);
        }
    }
}

public class UIProgressBar : UIWidgetContainer
{
    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = System.Math.Clamp(value, 0f, 1f); }
    }
}

public class UISlider : UIProgressBar
{
}
