/*
 * Marshalled army record of ID and grade, plus failure codes numbered from 1 for food, gold,
 * goods, building, army and data errors.
 */
using UnityEngine;
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ArmyInfo
{
    public int iArmyID;                   //兵种ID
    public int iArmyGrade;        //等级
}


public enum ArmyReturnInfo
{
    ARMY_ERROR_FOOD = 1,            //粮食
    ARMY_ERROR_GOLD,                //金币
    ARMY_ERROR_GOODS,               //道具不足
    ARMY_ERROR_BUILD,              //建筑错误
    ARMY_ERROR_ARMY,               //兵种错误
    ARMY_ERROR_DATA,               //数据值错误
}
