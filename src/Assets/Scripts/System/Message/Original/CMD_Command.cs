/*
 * Network message header with main ID, sub ID and data size, each a UInt32.
 */
using UnityEngine;

using System;

/// <summary>
/// 消息头
/// </summary>
internal struct CMD_Command
{
    public UInt32 dwMainID;
    public UInt32 dwSubID;
    public UInt32 dwDataSize;
};
