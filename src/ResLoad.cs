using UnityEngine;
using System.Collections.Generic;

//=====================================================================================
//作　用:资源加载(地图、建筑、技能、角色图片), 可缓存
//=====================================================================================
public class ResLoad
{
    static Dictionary<string, Object> m_aCache = new Dictionary<string, Object>();

    public static Object LoadRes(string strResName)
    {
        return LoadRes(strResName, false);
    }

    public static Object LoadRes(string strResName, bool bCache)
    {
        Object tRes;
        if (m_aCache.TryGetValue(strResName, out tRes))
        {
            return tRes;
        }
        tRes = Resources.Load(strResName);
        if (tRes == null)
        {
            MessageBox.DEBUG("资源加载失败 " + strResName);
            return null;
        }
        if (bCache)
        {
            m_aCache.Add(strResName, tRes);
        }
        return tRes;
    }

    //释放缓存的资源(离开战斗时)
    public static void f_Destroy()
    {
        m_aCache.Clear();
    }
}
