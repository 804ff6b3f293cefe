/*
 * Maps each message name to a list of callbacks. Send first drops listeners whose Unity parent
 * object has been destroyed, then calls the remaining callbacks from a snapshot. f_Broadcast
 * delivers immediately here and is virtual, so subclasses can change when delivery happens.
 */
using System.Collections.Generic;

namespace ccU3DEngine
{
    // 按消息名登记回调的消息池 (glo_Main.m_GameMessagePool / m_UIMessagePool)
    // 登记时给了 pParent 的回调, 在 pParent 被销毁后不再收到消息并被移除
    public class ccMessagePool
    {
        class Listener
        {
            public ccCallback m_Handler;
            public UnityEngine.Object m_Parent;
            public bool m_bHaveParent;
        }

        Dictionary<string, List<Listener>> m_aListener = new Dictionary<string, List<Listener>>();

        public void f_AddListener(string strMsg, ccCallback handler, UnityEngine.Object pParent = null)
        {
            List<Listener> aList;
            if (!m_aListener.TryGetValue(strMsg, out aList))
            {
                aList = new List<Listener>();
                m_aListener[strMsg] = aList;
            }
            // The (object) cast tests for a real null and ignores Unity's destroyed-object
            // equality; it records whether a parent was given at all, so Send can later tell
            // "destroyed" apart from "never had one".
            aList.Add(new Listener { m_Handler = handler, m_Parent = pParent, m_bHaveParent = (object)pParent != null });
        }

        // 去掉该消息的全部回调
        public void f_RemoveListener(string strMsg)
        {
            m_aListener.Remove(strMsg);
        }

        // 去掉该回调 (回调本身已含它的对象, pParent 不再比较)
        public void f_RemoveListener(string strMsg, ccCallback handler, UnityEngine.Object pParent = null)
        {
            List<Listener> aList;
            if (m_aListener.TryGetValue(strMsg, out aList))
            {
                // Delegate equality matches the same method and target, and every registration of
                // that handler is removed.
                aList.RemoveAll(p => p.m_Handler == handler);
            }
        }

        public virtual void f_Broadcast(string strMsg, object oData = null)
        {
            Send(strMsg, oData);
        }

        // 立即调用该消息的回调 (回调里增删回调不影响这一次)
        protected void Send(string strMsg, object oData)
        {
            List<Listener> aList;
            if (!m_aListener.TryGetValue(strMsg, out aList))
            {
                return;
            }
            // Listeners with destroyed parents are purged only when this message is sent, so they
            // stay in the list until then.
            aList.RemoveAll(p => p.m_bHaveParent && p.m_Parent == null);
            foreach (Listener tListener in aList.ToArray())
            {
                // An exception thrown by one callback stops the callbacks after it for this send.
                tListener.m_Handler(oData);
            }
        }
    }
}
