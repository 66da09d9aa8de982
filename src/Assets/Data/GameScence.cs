using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// 下列结构体是全局的,详细信息请参考PlatformHeader.h
/// </summary>

/// <summary>
/// 天赋技能共鸣
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_GesSpotBase
{
    /// <summary>
    /// Two ints with no padding: 8 bytes, with iSpotID at offset 4.
    /// </summary>
    public int                              iScenceID;              //天赋场景ID
    public int                              iSpotID;                //触发ID
};
