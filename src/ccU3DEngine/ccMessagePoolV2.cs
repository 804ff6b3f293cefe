/*
 * A message pool that queues broadcasts instead of delivering them, so callbacks run later, on the
 * caller's f_Update, in the order broadcast.
 */
using System.Collections.Generic;

namespace ccU3DEngine
{
    // 排队的消息池: f_Broadcast 只排队, f_Update 时依次发出
    public class ccMessagePoolV2 : ccMessagePool
    {
        Queue<KeyValuePair<string, object>> m_aMsg = new Queue<KeyValuePair<string, object>>();

        public override void f_Broadcast(string strMsg, object oData = null)
        {
            m_aMsg.Enqueue(new KeyValuePair<string, object>(strMsg, oData));
        }

        public void f_Update()
        {
            // The count is taken before the loop, so a message broadcast by a callback during this
            // update waits for the next f_Update instead of looping forever.
            int iNum = m_aMsg.Count;
            for (int i = 0; i < iNum; i++)
            {
                KeyValuePair<string, object> tMsg = m_aMsg.Dequeue();
                Send(tMsg.Key, tMsg.Value);
            }
        }
    }
}
