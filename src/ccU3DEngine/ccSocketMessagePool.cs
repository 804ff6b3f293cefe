/*
 * Routes incoming packets to the callbacks registered for their message number. Each registration
 * stores the body layout kind, a prototype struct whose runtime type fixes the byte size, the
 * handler, and an optional owning Unity object. f_Router first drops listeners whose owner has
 * been destroyed. It then has every remaining listener parse the same body bytes, and reports how
 * many bytes the last one consumed. Structs are read by copying bytes into unmanaged memory and
 * marshalling them, and handlers receive the Clone() of each.
 */
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace ccU3DEngine
{
    // 网络消息表: 键是消息号 (PackHead.iPackType) 的十进制字符串, 值是包体的结构原型与回调
    // (登记时给了 pParent 的回调, 在 pParent 被销毁后被移除).
    // 包体格式:
    //   f_AddListener iHaveNum 0   [结构]                              -> handler(结构)
    //   f_AddListener iHaveNum 1   [int32 个数][个数 x 结构]            -> 每个结构 handler(结构) 一次; 个数为 0 时 handler(null) 一次
    //   f_AddListener_Int2 / Int3  [int32 iData1][int32 个数][个数 x 结构] -> handler(iData1, 个数, 结构表)
    //   f_AddListenerEndString     [结构][UTF-8 字符串直到包尾]          -> handler(结构, 字符串)
    public class ccSocketMessagePool
    {
        enum EM_Kind { One, List, Int2, EndString }

        class Listener
        {
            public EM_Kind m_Kind;
            public SockBaseDT m_Prototype;
            public Delegate m_Handler;
            public UnityEngine.Object m_Parent;
            /// <summary>
            /// Records whether an owner was given at all. A destroyed Unity object compares equal
            /// to null just like a missing one, so without this flag listeners that never had an
            /// owner would be purged too.
            /// </summary>
            public bool m_bHaveParent;
        }

        Dictionary<string, List<Listener>> m_aListener = new Dictionary<string, List<Listener>>();

        public void f_AddListener(string strKey, SockBaseDT tSockBaseDT, ccCallback handler, UnityEngine.Object pParent, int iHaveNum)
        {
            // Any non-zero iHaveNum selects the list layout, so 1 and 5 behave the same.
            Add(strKey, iHaveNum == 0 ? EM_Kind.One : EM_Kind.List, tSockBaseDT, handler, pParent);
        }

        public void f_AddListener_Int2(string strKey, SockBaseDT tSockBaseDT, ccCallback_Int2 handler, UnityEngine.Object pParent)
        {
            Add(strKey, EM_Kind.Int2, tSockBaseDT, handler, pParent);
        }

        // 包体与 Int2 相同
        public void f_AddListener_Int3(string strKey, SockBaseDT tSockBaseDT, ccCallback_Int2 handler, UnityEngine.Object pParent)
        {
            Add(strKey, EM_Kind.Int2, tSockBaseDT, handler, pParent);
        }

        public void f_AddListenerEndString(string strKey, SockBaseDT tSockBaseDT, ccCallback_EndString handler, UnityEngine.Object pParent)
        {
            Add(strKey, EM_Kind.EndString, tSockBaseDT, handler, pParent);
        }

        // 同一键上同一回调只登记一次 (重复初始化时不会收两遍)
        void Add(string strKey, EM_Kind tKind, SockBaseDT tSockBaseDT, Delegate handler, UnityEngine.Object pParent)
        {
            List<Listener> aList;
            if (!m_aListener.TryGetValue(strKey, out aList))
            {
                aList = new List<Listener>();
                m_aListener[strKey] = aList;
            }
            // Matches by delegate equality (same target and method). A second registration of that
            // handler on the key is dropped even if its layout, prototype or owner differs.
            if (aList.Exists(p => p.m_Handler.Equals(handler)))
            {
                return;
            }
            // The cast compares the reference itself instead of going through Unity's overloaded
            // ==.
            aList.Add(new Listener { m_Kind = tKind, m_Prototype = tSockBaseDT, m_Handler = handler, m_Parent = pParent, m_bHaveParent = (object)pParent != null });
        }

        public void f_RemoveListener(string strKey, ccCallback handler, UnityEngine.Object pParent)
        {
            List<Listener> aList;
            if (m_aListener.TryGetValue(strKey, out aList))
            {
                // Only the handler is matched; pParent is ignored. An emptied list stays in the
                // table, so f_Router then returns 0 for that message instead of -1.
                aList.RemoveAll(p => p.m_Handler.Equals(handler));
            }
        }

        public void f_Clear()
        {
            // Drops every registration, including those whose owners are still alive.
            m_aListener.Clear();
        }

        // 把一个包交给它的回调; 返回读掉的包体字节数, 没有登记的消息返回 -1
        public int f_Router(PackHead stHead, byte[] bytes, int iPos)
        {
            List<Listener> aList;
            // The lookup key is the decimal text of the type, so a type of 1024 finds only
            // listeners added under "1024".
            if (!m_aListener.TryGetValue(stHead.iPackType.ToString(), out aList))
            {
                return -1;
            }
            // Purges before dispatching, so no handler runs for a destroyed owner.
            aList.RemoveAll(p => p.m_bHaveParent && p.m_Parent == null);
            int iEnd = iPos;
            // Iterates over a copy, so a handler may add or remove listeners on this key while the
            // packet is being delivered.
            foreach (Listener tListener in aList.ToArray())
            {
                // Every listener parses from the same start, and only the end position of the last
                // one is kept. For example, a list of 2 structs of 12 bytes each returns 4 + 24 =
                // 28.
                iEnd = Dispatch(tListener, bytes, iPos);
            }
            return iEnd - iPos;
        }

        int Dispatch(Listener tListener, byte[] bytes, int iPos)
        {
            Type tType = tListener.m_Prototype.GetType();
            // Marshal.SizeOf follows the sequential, Pack = 1 layout that the structs declare.
            int iSize = Marshal.SizeOf(tType);
            if (tListener.m_Kind == EM_Kind.One)
            {
                ((ccCallback)tListener.m_Handler)(ReadStruct(tType, bytes, iPos));
                return iPos + iSize;
            }
            if (tListener.m_Kind == EM_Kind.EndString)
            {
                SockBaseDT tData = ReadStruct(tType, bytes, iPos);
                // Everything after the struct up to the end of the whole array is decoded as text,
                // and bytes.Length is returned. For example, with a 40-byte array, a struct at 8
                // and a size of 12, the text is the 20 bytes starting at 20.
                string strEnd = Encoding.UTF8.GetString(bytes, iPos + iSize, bytes.Length - iPos - iSize);
                ((ccCallback_EndString)tListener.m_Handler)(tData, strEnd);
                return bytes.Length;
            }
            if (tListener.m_Kind == EM_Kind.List)
            {
                // The count is read as little-endian whatever the platform's byte order.
                int iNum = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(bytes, iPos, 4));
                iPos += 4;
                // An empty list still produces one call, with null, so the handler must accept
                // null.
                if (iNum == 0)
                {
                    ((ccCallback)tListener.m_Handler)(null);
                }
                for (int i = 0; i < iNum; i++)
                {
                    ((ccCallback)tListener.m_Handler)(ReadStruct(tType, bytes, iPos));
                    iPos += iSize;
                }
                return iPos;
            }
            // Int2 layout: two ints, then iCount structs collected into one ArrayList. For
            // example, with iCount 2 and 10-byte structs, 8 + 20 = 28 bytes are consumed.
            int iData1 = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(bytes, iPos, 4));
            int iCount = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(bytes, iPos + 4, 4));
            iPos += 8;
            ArrayList aData = new ArrayList();
            for (int i = 0; i < iCount; i++)
            {
                aData.Add(ReadStruct(tType, bytes, iPos));
                iPos += iSize;
            }
            ((ccCallback_Int2)tListener.m_Handler)(iData1, iCount, aData);
            return iPos;
        }

        // 读出登记的结构, 交出它的 Clone()
        static SockBaseDT ReadStruct(Type tType, byte[] bytes, int iPos)
        {
            return ((SockBaseDT)f_BytesToStruct(tType, bytes, iPos)).Clone();
        }

        // 从 bytes[iPos..] 按结构的内存排列读出一个结构 (服务器读请求体也用它)
        public static object f_BytesToStruct(Type tType, byte[] bytes, int iPos)
        {
            // Marshal.Copy throws when fewer than iSize bytes remain after iPos. The finally block
            // frees the buffer in that case too.
            int iSize = Marshal.SizeOf(tType);
            IntPtr p = Marshal.AllocHGlobal(iSize);
            try
            {
                Marshal.Copy(bytes, iPos, p, iSize);
                return Marshal.PtrToStructure(p, tType);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }
    }
}
