/*
 * Base class for paged lists switched by arrows or by horizontal swipes on SettingPanelMain's drag
 * area. The arrow and swipe handlers change iPage with wrap-around, call the subclass's
 * Update_List, then invoke m_shAnimCallBackParam, if set, with the item caches, the direction and
 * XPos. InitBehaviour attaches the press handler. ReleaseBehaviour detaches it, zeroes iPageMax
 * and hides the arrows. Disabling resets the list to the first page. Subclasses set iPageMax and
 * may override iPageNum and XPos.
 */
using UnityEngine;

// 拖拽使用（左右拖拽）
public class UIDragMainV2 : MonoBehaviour
{
    public delegate void shAnimCallBackParam(PrefCacheBase[] temp, bool isLeft,float xPos);

    public PrefCacheBase[] m_PrefCaches;

    public GameObject m_ArrowGRP;
    public UILabel m_PageCountLabel;
    public shAnimCallBackParam m_shAnimCallBackParam;

    protected int iPage; // 当前页码
    protected int iPageMax;
    protected float dragX;
    protected int itemNum = -1; // 子集个数

    /// <summary>
    /// Default value returned by iPageNum; subclasses change it by overriding the property.
    /// </summary>
    private int _iPageNum = 10;
    protected virtual int iPageNum
    {
        get
        {
            return _iPageNum;
        }
    }

    /// <summary>
    /// Default sideways offset passed to the animation callback; subclasses change it by overriding
    /// XPos.
    /// </summary>
    private float _fXPos = 100;
    protected virtual float XPos
    {
        get
        {
            return _fXPos;
        }
    }

    public virtual void f_BtnClick(GameObject obj){ }

    public void f_ResetPrefCaches()
    {
        foreach (PrefCacheBase prefCache in m_PrefCaches)
        {
            prefCache.f_Reset();
        }
    }

    protected virtual void Create_List()
    { 
    }
    protected virtual void Update_List() 
    { 
    }

    protected void OnDragToChangePage(GameObject obj, bool isPressed)
    {
        if (isPressed)
        {
            dragX = Input.mousePosition.x;
        }
        else
        {
            // A leftward swipe wider than Screen.width * m_dragPercent acts like the left arrow
            // and a rightward one like the right arrow; shorter drags do nothing.
            if (dragX - Input.mousePosition.x > Screen.width * UIValueCache.m_dragPercent)
            {
                f_ClickLeftArrow();
            }
            else if (dragX - Input.mousePosition.x < -Screen.width * UIValueCache.m_dragPercent)
            {
                f_ClickRightArrow();
            }
        }
    }

    public void f_ClickLeftArrow()
    {
        // With fewer than two pages there is nothing to switch to.
        if (iPageMax < 2)
        {
            return;
        }

        // Left advances: with iPageMax 3, pages go 0, 1, 2, then back to 0.
        if (iPage >= iPageMax - 1)
        {
            iPage = 0;
        }
        else
        {
            iPage++;
        }

        Update_List();

        // isLeft is true here, so the items slide in from the side chosen for a left move.
        if (m_shAnimCallBackParam != null)
        {
            m_shAnimCallBackParam(m_PrefCaches, true, XPos);
        }
        
    }

    public void f_ClickRightArrow()
    {
        if (iPageMax < 2)
        {
            return;
        }

        // Right goes back: from page 0 it wraps to iPageMax - 1.
        if (iPage < 1)
        {
            iPage = iPageMax - 1;
        }
        else
        {
            iPage--;
        }

        Update_List();

        if (m_shAnimCallBackParam != null)
        {
            m_shAnimCallBackParam(m_PrefCaches, false, XPos);
        }
    }

    public virtual void f_CheckArrowState()
    {
        if (iPageMax > 1)
        {
            m_ArrowGRP.SetActive(true);
            m_PageCountLabel.gameObject.SetActive(true);
            // Shows a one-based counter; for example, iPage 1 of 3 gives "2/3".
            m_PageCountLabel.text = (iPage + 1) + "/" + iPageMax;
        }
        else
        {
            m_ArrowGRP.SetActive(false);
            m_PageCountLabel.gameObject.SetActive(false);
            m_PageCountLabel.text = string.Empty;
        }
    }

    protected virtual void InitBehaviour()
    {
        SettingPanelMain.instance.m_DragDomain.SetActive(true);
        UIEventListener.Get(SettingPanelMain.instance.m_DragDomain).onPress = OnDragToChangePage;
    }

    protected virtual void ReleaseBehaviour()
    {
        SettingPanelMain.instance.m_DragDomain.SetActive(false);
        // Setting onPress to null removes every press handler on the shared drag area, not just
        // this one.
        UIEventListener.Get(SettingPanelMain.instance.m_DragDomain).onPress = null;

        // Zeroing iPageMax makes the following check hide the arrows and clear the label.
        iPageMax = 0;
        f_CheckArrowState();
    }

    protected virtual void OnEnable() { }
    protected virtual void OnDisable() 
    {
        // Reopening always starts on the first page.
        iPage = 0;
    }
}
