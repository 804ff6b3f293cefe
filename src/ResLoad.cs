/*
 * Loads assets from Resources by path and can keep them in a static cache that all callers share
 * until f_Destroy clears it. The asset type comes from the path prefix. Paths under the listed
 * sprite-frame folders load as Texture2D, and any other path loads as GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

//=====================================================================================
//作　用:资源加载(地图、建筑、技能、角色图片), 可缓存
//=====================================================================================
public class ResLoad
{
    static Dictionary<string, Object> m_aCache = new Dictionary<string, Object>();

    //序列帧图片的目录(角色、建筑、技能), 其它目录是预制体
    static string[] m_aTexturePath = { "Role/", "Build/BuildPng/", "Magic/" };

    public static Object LoadRes(string strResName)
    {
        return LoadRes(strResName, false);
    }

    public static Object LoadRes(string strResName, bool bCache)
    {
        Object tRes;
        // A cached entry is returned even when bCache is false, so a cached asset is not loaded
        // again until f_Destroy runs.
        if (m_aCache.TryGetValue(strResName, out tRes))
        {
            return tRes;
        }
        tRes = Resources.Load(strResName, GetResType(strResName));
        // A failed load is reported and not cached, so the next call tries again.
        if (tRes == null)
        {
            MessageBox.DEBUG("资源加载失败 " + strResName);
            return null;
        }
        if (bCache)
        {
            // Add cannot meet a duplicate key here, because the lookup above already missed this
            // name.
            m_aCache.Add(strResName, tRes);
        }
        return tRes;
    }

    static System.Type GetResType(string strResName)
    {
        foreach (string strPath in m_aTexturePath)
        {
            if (strResName.StartsWith(strPath))
            {
                return typeof(Texture2D);
            }
        }
        return typeof(GameObject);
    }

    //释放缓存的资源(离开战斗时)
    public static void f_Destroy()
    {
        m_aCache.Clear();
    }
}
