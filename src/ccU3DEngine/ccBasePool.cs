/*
 * A list-backed pool of BasePoolDT records keyed by iId. Each save, delete and duplicate check
 * scans the list linearly. f_GetAll hands out a copy, optionally sorted by Id, so callers can
 * change the pool while iterating.
 */
using System.Collections.Generic;

namespace ccU3DEngine
{
    // 以 iId 为键、按加入先后排列的记录池
    public class ccBasePool
    {
        string m_strName;
        bool m_bSortById;
        bool m_bDebug;
        List<BasePoolDT> m_aList = new List<BasePoolDT>();

        // strName: 池名 (提示用); bSortById: f_GetAll 按 iId 排序 (否则按加入先后); bDebug: 提示存取
        public ccBasePool(string strName, bool bSortById, bool bDebug = false)
        {
            m_strName = strName;
            m_bSortById = bSortById;
            m_bDebug = bDebug;
        }

        // 加入一条; 键已存在时 bReplace 为 true 则替换, 否则不加
        public void f_Save(BasePoolDT tDT, bool bReplace)
        {
            // This is a linear search, so each save costs O(n) in the pool size.
            int iIndex = m_aList.FindIndex(p => p.iId == tDT.iId);
            if (iIndex >= 0)
            {
                if (bReplace)
                {
                    // A replacement keeps the old record's position in insertion order.
                    m_aList[iIndex] = tDT;
                }
                else if (m_bDebug)
                {
                    // Without bReplace the existing record stays and the new one is dropped
                    // silently unless debug is on.
                    MessageBox.DEBUG(m_strName + " 已有 " + tDT.iId);
                }
                return;
            }
            m_aList.Add(tDT);
        }

        public void f_Delete(int iId)
        {
            // The int Id is widened to compare with the long iId, and every record with that Id is
            // removed.
            m_aList.RemoveAll(p => p.iId == iId);
        }

        public int f_Count()
        {
            return m_aList.Count;
        }

        public void f_Clear()
        {
            m_aList.Clear();
        }

        // 全部记录 (一份拷贝, 遍历时可以删除)
        public List<BasePoolDT> f_GetAll()
        {
            List<BasePoolDT> aList = new List<BasePoolDT>(m_aList);
            if (m_bSortById)
            {
                // Only the copy is sorted; the pool's insertion order is unchanged.
                aList.Sort((a, b) => a.iId.CompareTo(b.iId));
            }
            return aList;
        }
    }
}
