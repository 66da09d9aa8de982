/*
 * Fixed-layout marshalled block: an int type code plus a 256-byte buffer.
 */
using UnityEngine;
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ActiveDsc
{  
    public int iType;

   [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] cBuf;
}
