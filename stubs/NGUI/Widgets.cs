// Stand-in for NGUI (Tasharen's UI library): the widget base classes UIRect, UIWidget, UIPanel and the
// empty containers UIWidgetContainer / UIButtonColor. Widgets keep their state; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    UIRect mParent;
    Transform mParentOf;    // the transform parent mParent was found for
    bool mParentFound;

    public abstract float alpha { get; set; }

    // the nearest UIRect on a parent object; looked up again when the transform parent changes
    // or after NGUITools.MarkParentAsChanged
    public UIRect parent
    {
        get
        {
            if (!mParentFound || mParentOf != transform.parent)
            {
                mParentFound = true;
                mParentOf = transform.parent;
                mParent = null;
                for (Transform t = transform.parent; t != null && mParent == null; t = t.parent)
                    mParent = t.GetComponent<UIRect>();
            }
            return mParent;
        }
    }

    internal void ParentChanged() { mParentFound = false; }

    // alpha times the alpha of every UIRect above
    internal float finalAlpha
    {
        get { UIRect p = parent; return p != null ? alpha * p.finalAlpha : alpha; }
    }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int depth;
    public int width = 100;
    public int height = 100;
    [SerializeField] Texture mTexture;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public bool isVisible
    {
        get { return enabled && gameObject.activeSelf && finalAlpha > 0.001f; }
    }

    public virtual Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // whole pixels: the position is rounded (UITexture also takes its texture's size)
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), p.z);
    }
}

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = System.Math.Clamp(value, 0f, 1f); }
    }

    // a panel at alpha 0 shows nothing of its widgets
    public override bool HostHidden() { return mAlpha <= 0f; }
}

public class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>
/// Empty here; in NGUI, UIButtonColor tints its target widget on hover and press.
/// </summary>
public class UIButtonColor : UIWidgetContainer
{
}
