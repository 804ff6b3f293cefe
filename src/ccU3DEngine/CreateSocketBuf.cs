/*
 * Builds a message body in a MemoryStream, appending bytes in call order, so the order of f_Add
 * calls is the wire layout. f_GetBuf returns a copy of everything written so far, and the buffer
 * is never cleared, so each message needs a new instance.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ccU3DEngine
{
    // 拼包体: 整数小端, 结构按其 StructLayout/MarshalAs 排列, 尾部字符串为 UTF-8 直到包尾
    public class CreateSocketBuf
    {
        MemoryStream m_aBuf = new MemoryStream();

        public void f_Add(int iData)
        {
            byte[] b = new byte[4];
            // Little-endian regardless of platform: 1 becomes 01 00 00 00 and 258 becomes 02 01 00
            // 00.
            BinaryPrimitives.WriteInt32LittleEndian(b, iData);
            m_aBuf.Write(b, 0, 4);
        }

        public void f_Add(long iData)
        {
            byte[] b = new byte[8];
            BinaryPrimitives.WriteInt64LittleEndian(b, iData);
            m_aBuf.Write(b, 0, 8);
        }

        public void f_Add(SockBaseDT tData)
        {
            byte[] b = f_StructToBytes(tData);
            m_aBuf.Write(b, 0, b.Length);
        }

        // 字符串写到包尾 (接收方 f_AddListenerEndString 读到包尾); iPos 返回写完后的包体长度
        public void f_AddEndString(string strMsg, ref int iPos)
        {
            // No length prefix or terminator is written, so the receiver can only find the end by
            // the packet end, and nothing may be added after it.
            byte[] b = Encoding.UTF8.GetBytes(strMsg);
            m_aBuf.Write(b, 0, b.Length);
            iPos = (int)m_aBuf.Length;
        }

        public byte[] f_GetBuf()
        {
            return m_aBuf.ToArray();
        }

        // 结构 (或装箱的 int) 按内存排列转成字节
        public static byte[] f_StructToBytes(object oData)
        {
            // The size is the marshalled size of the runtime type, which follows its StructLayout
            // and MarshalAs rules rather than its managed size.
            int iSize = Marshal.SizeOf(oData.GetType());
            byte[] b = new byte[iSize];
            IntPtr p = Marshal.AllocHGlobal(iSize);
            try
            {
                // false means the freshly allocated block holds no old structure to release first.
                Marshal.StructureToPtr(oData, p, false);
                Marshal.Copy(p, b, 0, iSize);
            }
            finally
            {
                // The unmanaged block is freed in finally, so it does not leak even when
                // StructureToPtr throws.
                Marshal.FreeHGlobal(p);
            }
            return b;
        }
    }
}
