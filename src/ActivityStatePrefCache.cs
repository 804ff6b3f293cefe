/*
 * Drives one entry in a list of activity states, showing the activity's icon, map name and an
 * open-today or weekday-schedule label. f_Init receives the entry's StateDT rows and reads the
 * first row for every shown value. A null click handler marks the entry as closed today: its icon
 * is greyed and the label lists the open weekdays from the activity week table. f_Reset undoes
 * everything f_Init set, so the cached object can be reused for another entry.
 */
using UnityEngine;
using System.Collections.Generic;
using ccU3DEngine;

public class ActivityStatePrefCache : PrefCacheBase
{
    public UITexture m_IconTexture;
    public UILabel m_ClassNameLabel;
    public UILabel m_OpenTimeLabel;
    /// <summary>
    /// 分类
    /// </summary>
    private int _battleClass;
    /// <summary>
    /// Holds the first field of the first row's sBattleClass, parsed as an int by f_Init.
    /// </summary>
    public int battleClass
    {
        get 
        {
            return _battleClass;
        }
    }
    /// <summary>
    /// Set by f_Init from its untyped argument; only the first element is read here.
    /// </summary>
    private List<StateDT> _StateDTList;
    public List<StateDT> StateDTList
    {
        get
        {
            return _StateDTList;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void f_Init(object temp, UIEventListener.VoidDelegate onClickFunc)
    {
        // temp must be a non-empty List<StateDT>, and its first row's sBattleClass must hold at
        // least two ";"-separated fields: an integer class, then an icon name loaded from
        // Resources under "Shilian/".
        this.gameObject.SetActive(true);
        //这是List<StateDT>
        this._StateDTList = (List<StateDT>)temp;
        string[] aBattleClass = ccMath.f_String2ArrayString(_StateDTList[0].sBattleClass, ";");

        this._battleClass = int.Parse( aBattleClass[0]);
        m_IconTexture.mainTexture = Resources.Load("Shilian/" + aBattleClass[1]) as Texture2D;
        m_IconTexture.MakePixelPerfect();
        // Reset to white on every call because a closed entry greys it out, and the cache object
        // may be reused.
        m_IconTexture.color = Color.white;
        m_ClassNameLabel.text = _StateDTList[0].MapName;
        m_OpenTimeLabel.text =  "[64FF64]今日开放";
        // The handler is assigned even when null, which clears any handler left from an earlier
        // use.
        UIEventListener.Get(this.gameObject).onClick = onClickFunc;
        if (onClickFunc == null)
        {
            //需星期才能开
            List<ActivityWeekDT> tlist = glo_Main.GetInstance().m_SC_Pool.m_ActivityWeekSC.f_GetAllById(_StateDTList[0].Id);
            m_OpenTimeLabel.text = GetTime(tlist); 
            m_IconTexture.color = Color.gray;
        }


    }
    /// <summary>
    /// 挑战时间
    /// </summary>
    private string GetTime(List<ActivityWeekDT> tList)
    {
        // Builds a colour-tagged "周" prefix, then the day name from the first field of each row's
        // BeginTime, joined with "、" and ending in "开放"; for example rows starting with 3 and 7
        // give "周三、日开放". An empty list returns only the prefix.
        string tTime = "[FF6464]周";
        for (int i = 0; i < tList.Count; i++)
        {
            int[] tString = ccMath.f_String2ArrayInt(tList[i].BeginTime, ";");

            // On the last row, add the closing word instead of a separator and leave the loop.
            if (tList.Count == (i+1))
            {
                tTime += ChangeNumericToChinese(tString[0]) + "开放";
                break;
            }
            tTime += ChangeNumericToChinese(tString[0]) + "、";


        }

        return tTime;

    }

    //将数字转换为中文
    private string ChangeNumericToChinese(int num)
    {
        // Maps 1 to 6 to the Chinese numerals and 7 to "日"; any other value returns an empty
        // string, so that day shows as blank.
        string str = string.Empty;

        switch (num)
        {
            case 1:
                str = "一";
                break;
            case 2:
                str = "二";
                break;
            case 3:
                str = "三";
                break;
            case 4:
                str = "四";
                break;
            case 5:
                str = "五";
                break;
            case 6:
                str = "六";
                break;
            case 7:
                str = "日";
                break;
        }
        return str;
    }
    /// <summary>
    /// 重置cache
    /// </summary>
    public override void f_Reset()
    {

        // Hides the object and clears the texture, labels and click handler that f_Init sets.
        this.gameObject.SetActive(false);
        m_IconTexture.mainTexture = null;
        m_ClassNameLabel.text = string.Empty;
        m_OpenTimeLabel.text = string.Empty;
        UIEventListener.Get(this.gameObject).onClick = null;
    }
}
