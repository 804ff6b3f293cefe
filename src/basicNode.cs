/*
 * Generic packed records of two to five 32-bit integers, plus a command/result pair. They serve as
 * wire images whose size is 4 bytes per field.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;



// 响应网络数据结构
#region 响应网络数据
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct basicNode : SockBaseDT
{
    /// <summary>
    /// Two Int32 fields in order, 8 bytes. basicNode2, basicNode4 and basicNode5 extend the same
    /// pattern to 12, 16 and 20 bytes.
    /// </summary>
    public Int32 value1;
    public Int32 value2;

    public SockBaseDT Clone()
    {
        // Boxes a copy of the struct, so a caller holding the SockBaseDT gets an independent
        // value.
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct basicNode2 : SockBaseDT
{
    public Int32 value1;
    public Int32 value2;
    public Int32 value3;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};

// 响应网络数据结构
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct basicNode4 : SockBaseDT
{
    public Int32 value1;
    public Int32 value2;
    public Int32 value3;
    public Int32 value4;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};

// 响应网络数据结构
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct basicNode5 : SockBaseDT
{
    public Int32 value1;
    public Int32 value2;
    public Int32 value3;
    public Int32 value4;
    public Int32 value5;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};
#endregion

#region play with trumpet
/// <summary>
/// A command code and its data as two Int32s, 8 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct stGameCommandReturn : SockBaseDT
{
    public Int32 iCommand;
    public Int32 iData;

    public SockBaseDT Clone()
    {
        SockBaseDT rect = (SockBaseDT)this.MemberwiseClone();
        return rect;
    }
};
#endregion
