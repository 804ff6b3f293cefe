/*
 * Connect opens a TcpClient and wraps it in a Link that owns the stream, a receive queue and an
 * open flag. A background thread per link reads whole packets with f_ReadPack and queues them,
 * then queues one -1 record when the peer goes away. Every connected instance sits in the static
 * _aOpen list, and f_TestSocket pumps all of them, so routers run only on the thread that calls
 * it. Close or a new Connect replaces m_Link, and Pump delivers only from the current link, so
 * packets still queued on an old connection are dropped. Sending happens synchronously on the
 * caller's thread through f_Send.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace ccU3DEngine
{
    // TCP 客户端. 包格式 (整数都是小端):
    //   客户端 -> 服务器: [NetMsgHead 8 字节: byte byHostCmd, byte byVar, ushort wAssistantCmd (消息号), ushort wLen (包体长度), ushort wTemp][包体 wLen 字节]
    //   服务器 -> 客户端: [PackHead 18 字节: int iBodyLen, int iPackType (消息号), int iRecvUserID, short iTemp, short iTemp1, short iTemp2][包体 iBodyLen 字节]
    // 包体: CreateSocketBuf 拼的整数/结构/尾部字符串, 或一个按 StructLayout 排列的结构; 读法见 ccSocketMessagePool.
    // Connect 同步连接 (最多等 iTime 毫秒), 连上后由读线程收包排队;
    // 队列在游戏线程上交给路由: 每次 f_TestSocket() 时, 所有打开的 ccSoket 把收到的包依次交给各自的路由
    // (ChatSocket.f_Update 每帧测试游戏连接, GameSocket 在线时每帧也测试).
    // 服务器一方用 f_ReadPack 读请求, 用 f_CreatePack 打回包.
    public class ccSoket
    {
        // 一次连接: 读线程只往自己的队列里放, 关掉后旧连接的包不再交出
        class Link
        {
            public TcpClient m_Client;
            public NetworkStream m_Stream;
            /// <summary>
            /// The read thread fills this queue and Pump empties it; ConcurrentQueue lets both
            /// sides use it without a lock.
            /// </summary>
            public ConcurrentQueue<Recv> m_aRecv = new ConcurrentQueue<Recv>();
            /// <summary>
            /// Set to false by Close, by the read thread when the stream ends, or by a failed
            /// write. Only the read thread and a failed write queue the -1 record, and only under
            /// lock(tLink) while this is still true, so each link reports a disconnect at most
            /// once.
            /// </summary>
            public volatile bool m_bOpen = true;
        }

        class Recv
        {
            /// <summary>
            /// Full packet length, which is the 18-byte head plus the body; -1 marks the disconnect
            /// record, whose m_Head is all zero and whose body is empty.
            /// </summary>
            public int m_iResult;
            public PackHead m_Head;
            public byte[] m_Body;
        }

        /// <summary>
        /// Every instance with a live link, shared by all ccSoket objects and locked on each
        /// access.
        /// </summary>
        static List<ccSoket> _aOpen = new List<ccSoket>();

        Link m_Link;
        ccSocketRouter m_Router;
        /// <summary>
        /// Counts packets handed to the router on this connection and is reset by Connect; because
        /// of the pre-increment the first packet gets 1, and after 65535 it wraps to 0.
        /// </summary>
        ushort m_wRecvNum;

        // bNoDelay: 关掉 Nagle 合包; func(bool) 报告连上与否
        public bool Connect(string strIP, int iPort, ccSocketRouter router, bool bNoDelay, ccCallback func, int iTime)
        {
            // Drops any previous link first, so one ccSoket never holds two connections.
            Close();
            TcpClient tClient = new TcpClient();
            bool bSuc;
            try
            {
                // Wait(iTime) returns false on timeout; a refused connect surfaces as an exception
                // from Wait, which also counts as failure.
                bSuc = tClient.ConnectAsync(strIP, iPort).Wait(iTime);
            }
            catch (Exception)
            {
                bSuc = false;
            }
            if (!bSuc)
            {
                // On failure m_Link stays null, so f_Send returns -1 until a later Connect
                // succeeds.
                tClient.Dispose();
                if (func != null)
                {
                    func(false);
                }
                return false;
            }
            tClient.NoDelay = bNoDelay;
            Link tLink = new Link();
            tLink.m_Client = tClient;
            tLink.m_Stream = tClient.GetStream();
            m_Link = tLink;
            m_Router = router;
            m_wRecvNum = 0;
            lock (_aOpen)
            {
                _aOpen.Add(this);
            }
            // The thread captures tLink rather than reading m_Link, so after a reconnect the old
            // reader can only fill the old queue, which Pump ignores.
            Thread tThread = new Thread(() => ReadThread(tLink));
            // Background, so a blocked Read does not keep the process alive; Close ends it by
            // disposing the client, which makes the read throw.
            tThread.IsBackground = true;
            tThread.Start();
            if (func != null)
            {
                func(true);
            }
            return true;
        }

        public void Close()
        {
            // m_Link is cleared before disposing so that Pump and f_Send stop using the link at
            // once; with no connection, the call only removes this instance from _aOpen.
            Link tLink = m_Link;
            m_Link = null;
            lock (_aOpen)
            {
                _aOpen.Remove(this);
            }
            if (tLink != null)
            {
                // The flag drops before Dispose, so the read thread that then fails finds the link
                // closed and queues no -1 record: a local Close is not reported to the router.
                tLink.m_bOpen = false;
                tLink.m_Client.Dispose();
            }
        }

        // 把所有连接收到的包交给路由, 返回本连接是否还通
        public bool f_TestSocket()
        {
            ccSoket[] aOpen;
            lock (_aOpen)
            {
                // Snapshot taken under the lock so routers can Connect or Close sockets while the
                // loop below runs.
                aOpen = _aOpen.ToArray();
            }
            foreach (ccSoket tSoket in aOpen)
            {
                // Pumps every open socket, not just this one, so a single call delivers packets
                // for all connections.
                tSoket.Pump();
            }
            // Reports only this instance, and can already be false while the -1 record waits for
            // the next call.
            return m_Link != null && m_Link.m_bOpen;
        }

        void Pump()
        {
            Link tLink = m_Link;
            Recv tRecv;
            // tLink == m_Link is checked before each packet, so if the router closes or reconnects
            // this socket mid-loop, the rest of the old queue is dropped.
            while (tLink != null && tLink == m_Link && tLink.m_aRecv.TryDequeue(out tRecv))
            {
                NetMsgHead tNetMsgHead = new NetMsgHead();
                // Casting to 16 bits drops the high bits: iPackType 70000 becomes 4464, and wLen
                // below is cut the same way; the other head fields stay 0.
                tNetMsgHead.wAssistantCmd = (ushort)tRecv.m_Head.iPackType;
                tNetMsgHead.wLen = (ushort)tRecv.m_Head.iBodyLen;
                m_Router(tRecv.m_iResult, tRecv.m_Head, tRecv.m_Body, tNetMsgHead, ++m_wRecvNum);
            }
        }

        void ReadThread(Link tLink)
        {
            try
            {
                PackHead tHead;
                byte[] aBody;
                // Blocks until a whole packet has arrived; false means the stream ended, whether
                // before the head or inside the body.
                while (f_ReadPack(tLink.m_Stream, out tHead, out aBody))
                {
                    // For example, a 32-byte body gives m_iResult 50.
                    tLink.m_aRecv.Enqueue(new Recv { m_iResult = 18 + aBody.Length, m_Head = tHead, m_Body = aBody });
                }
            }
            catch (Exception)
            {
                // 连接被关掉或读错: 下面报告
            }
            // 对方断开或读错: 告诉路由
            lock (tLink)
            {
                // The check under lock keeps this from queuing a second -1 record when a write
                // failed at the same moment.
                if (tLink.m_bOpen)
                {
                    tLink.m_bOpen = false;
                    tLink.m_aRecv.Enqueue(new Recv { m_iResult = -1, m_Body = new byte[0] });
                }
            }
        }

        // 发一个完整的包; 发不出去返回 -1
        public int f_Send(byte[] bytes)
        {
            // Reads m_Link once, so a Close between the check and the write cannot null it under
            // us.
            Link tLink = m_Link;
            if (tLink == null || !tLink.m_bOpen)
            {
                return -1;
            }
            try
            {
                // NetworkStream.Write blocks until the whole array is sent, or it throws.
                tLink.m_Stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                // A failed write marks the link closed just as the reader does, so the router
                // learns of it through the -1 record on the next pump.
                lock (tLink)
                {
                    if (tLink.m_bOpen)
                    {
                        tLink.m_bOpen = false;
                        tLink.m_aRecv.Enqueue(new Recv { m_iResult = -1, m_Body = new byte[0] });
                    }
                }
                return -1;
            }
            return bytes.Length;
        }

        public int f_SendBuf(ref NetMsgHead stHead, byte[] bytes)
        {
            return f_Send(f_CreateSocketPack(ref stHead, bytes));
        }

        public int f_SendBuf(ref NetMsgHead stHead, object oData)
        {
            return f_Send(f_CreateSocketPack(ref stHead, oData));
        }

        public int f_SendBuf(int iSocketCommand, byte[] bytes, Bus_SystemID tSystemID, Bus_MapSub tMapSub)
        {
            NetMsgHead stHead = new NetMsgHead();
            stHead.byHostCmd = SocketCommand.MSG_CGameMsg;
            stHead.byVar = (byte)tSystemID;
            stHead.wAssistantCmd = (ushort)iSocketCommand;
            stHead.wTemp = (ushort)tMapSub;
            return f_SendBuf(ref stHead, bytes);
        }

        // 包头 (填上包体长度) + 包体
        public byte[] f_CreateSocketPack(ref NetMsgHead stHead, byte[] bytes)
        {
            // stHead is passed by ref, so the caller's head also gets the body length; the bytes
            // are written by hand at offsets 0, 1, 2, 4 and 6, whatever NetMsgHead's in-memory
            // layout.
            stHead.wLen = (ushort)bytes.Length;
            byte[] aPack = new byte[8 + bytes.Length];
            aPack[0] = stHead.byHostCmd;
            aPack[1] = stHead.byVar;
            BinaryPrimitives.WriteUInt16LittleEndian(new Span<byte>(aPack, 2, 2), stHead.wAssistantCmd);
            BinaryPrimitives.WriteUInt16LittleEndian(new Span<byte>(aPack, 4, 2), stHead.wLen);
            BinaryPrimitives.WriteUInt16LittleEndian(new Span<byte>(aPack, 6, 2), stHead.wTemp);
            Array.Copy(bytes, 0, aPack, 8, bytes.Length);
            return aPack;
        }

        public byte[] f_CreateSocketPack(ref NetMsgHead stHead, object oData)
        {
            return f_CreateSocketPack(ref stHead, CreateSocketBuf.f_StructToBytes(oData));
        }

        // 服务器 -> 客户端的包: 包头 (填上包体长度) + 包体
        public static byte[] f_CreatePack(ref PackHead stHead, byte[] bytes)
        {
            // This is the server-side mirror of f_ReadPack: the ints go at offsets 0, 4 and 8 and
            // the shorts at 12, 14 and 16.
            stHead.iBodyLen = bytes.Length;
            byte[] aPack = new byte[18 + bytes.Length];
            BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(aPack, 0, 4), stHead.iBodyLen);
            BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(aPack, 4, 4), stHead.iPackType);
            BinaryPrimitives.WriteInt32LittleEndian(new Span<byte>(aPack, 8, 4), stHead.iRecvUserID);
            BinaryPrimitives.WriteInt16LittleEndian(new Span<byte>(aPack, 12, 2), stHead.iTemp);
            BinaryPrimitives.WriteInt16LittleEndian(new Span<byte>(aPack, 14, 2), stHead.iTemp1);
            BinaryPrimitives.WriteInt16LittleEndian(new Span<byte>(aPack, 16, 2), stHead.iTemp2);
            Array.Copy(bytes, 0, aPack, 18, bytes.Length);
            return aPack;
        }

        // 读一个服务器发来的包; 流在包头前结束返回 false
        public static bool f_ReadPack(Stream tStream, out PackHead stHead, out byte[] bytes)
        {
            stHead = new PackHead();
            bytes = null;
            byte[] aHead = new byte[18];
            if (!ReadAll(tStream, aHead))
            {
                return false;
            }
            stHead.iBodyLen = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(aHead, 0, 4));
            stHead.iPackType = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(aHead, 4, 4));
            stHead.iRecvUserID = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(aHead, 8, 4));
            stHead.iTemp = BinaryPrimitives.ReadInt16LittleEndian(new ReadOnlySpan<byte>(aHead, 12, 2));
            stHead.iTemp1 = BinaryPrimitives.ReadInt16LittleEndian(new ReadOnlySpan<byte>(aHead, 14, 2));
            stHead.iTemp2 = BinaryPrimitives.ReadInt16LittleEndian(new ReadOnlySpan<byte>(aHead, 16, 2));
            // The body array is sized from iBodyLen as read; a length of 0 gives an empty body,
            // and ReadAll returns true at once.
            bytes = new byte[stHead.iBodyLen];
            // false here means the stream ended inside the body, and the partly filled array is
            // still handed out.
            return ReadAll(tStream, bytes);
        }

        // 读一个客户端发来的包 (服务器用); 流在包头前结束返回 false
        public static bool f_ReadPack(Stream tStream, out NetMsgHead stHead, out byte[] bytes)
        {
            stHead = new NetMsgHead();
            bytes = null;
            byte[] aHead = new byte[8];
            if (!ReadAll(tStream, aHead))
            {
                return false;
            }
            stHead.byHostCmd = aHead[0];
            stHead.byVar = aHead[1];
            stHead.wAssistantCmd = BinaryPrimitives.ReadUInt16LittleEndian(new ReadOnlySpan<byte>(aHead, 2, 2));
            stHead.wLen = BinaryPrimitives.ReadUInt16LittleEndian(new ReadOnlySpan<byte>(aHead, 4, 2));
            stHead.wTemp = BinaryPrimitives.ReadUInt16LittleEndian(new ReadOnlySpan<byte>(aHead, 6, 2));
            bytes = new byte[stHead.wLen];
            return ReadAll(tStream, bytes);
        }

        // 读满 aBuf; 流先结束返回 false (服务器读 HTTP 请求体也用它)
        internal static bool ReadAll(Stream tStream, byte[] aBuf)
        {
            int iRead = 0;
            while (iRead < aBuf.Length)
            {
                // Read may return fewer bytes than asked for, hence the loop; 0 means the peer
                // closed the stream.
                int n = tStream.Read(aBuf, iRead, aBuf.Length - iRead);
                if (n <= 0)
                {
                    return false;
                }
                iRead += n;
            }
            return true;
        }
    }
}
