/*
 * Holds one guide step read from the script table. The id, arrow side and edge line live in the
 * base pool's _iId, _iData2 and _iData5 slots rather than in their own fields.
 */
using UnityEngine;
using ccU3DEngine;

/// <summary>
/// 弱引导数据类
/// </summary>
public class WeakDT : BasePoolDT
{
    public  string  sButtonPos;         //高亮按钮
    public  string  sNotice;            //提示
    public  int     iDelay;             //延迟时间
    public  int     iPartId;            //进入的弱引导大项Lv
    public  int     iCondition;
    public  float   fMaskAlpha;

    public override long iId
    {
        get { return _iId; }
        set { _iId = value; }
    }

    //箭头方向
    public int m_iArrowSide
    {
        get { return _iData2; }
        set { _iData2 = value; }
    }

    public int m_iEdgeLine
    {
        get { return _iData5; }
        set { _iData5 = value; }
    }
}
