/*
 * Wraps the ScriptInfo world boss lookups; each returns the native result, and GetBossActHurtMax
 * treats 0 or less as failure. GetBossAEIDList copies ids through a temporary unmanaged buffer.
 * GetBossActHurtMax chains two lookups to turn the maximum act count into an attack value.
 */
using System;
using System.Runtime.InteropServices;

//世界BOSS分数段奖励定义表
public class WorldBossStruct
{
    //获得世界BOSS基础数据
    public static int GetBossBase(int iAEID, ref G_BossBase pBossBase)
    {
        return ScriptInfo.G_GetBossBase(iAEID, ref pBossBase);
    }

    //获得Boss id列表
    public static int GetBossAEIDList(ref int[] idList)
    {
        int cellSize = Marshal.SizeOf(typeof(int));
        // The buffer matches the caller's array in bytes, e.g. 8 ints need 32 bytes.
        IntPtr intPtr = Marshal.AllocHGlobal(idList.Length * cellSize);
        int retlen = 0;
        try
        {
            retlen = ScriptInfo.G_GetBossAEIDList(ref intPtr, idList.Length * cellSize);
            // retlen is used as an element count, so it must lie between 0 and idList.Length or
            // Copy throws.
            Marshal.Copy(intPtr, idList, 0, retlen);
        }
        finally
        {
            // Runs whether or not the copy throws, so the buffer is released on both paths.
            Marshal.FreeHGlobal(intPtr);
        }

        return retlen;
    }

    //获得Boss奖励
    public static int GetBossReward(int iType, int iTop, ref G_BossReward pBossReward)
    {
        return ScriptInfo.G_GetBossReward(iType, iTop, ref pBossReward);
    }

    //获得某类型的出征数据
    public static int GetBossAct(int iActType, ref G_BossAct pBossAct)
    {
        return ScriptInfo.G_GetBossAct(iActType, ref pBossAct);
    }

    //获得属性加成
    public static int GetBossActEffect(int iActNum, ref G_BossActEffect pBAE)
    {
        return ScriptInfo.G_GetBossActEffect(iActNum, ref pBAE);
    }

    //获得出兵在世界BOSS上的最大影响
    public static int GetBossActMax(ref int iActMaxNum, ref int iCourageMax)
    {
        return ScriptInfo.G_GetBossActMax(ref iActMaxNum, ref iCourageMax);
    }

    //在攻打boss中出战对boss的效果值
    public static int GetBossActHurtMax(ref float iActHurtMax)
    {
        int iActMaxNum = 0;
        int iCourageMax = 0;
        if (GetBossActMax(ref iActMaxNum, ref iCourageMax) <= 0)
        {
            return 0;
        }

        G_BossActEffect BossActEffect = new G_BossActEffect();
        // The maximum act count is the key for the effect row; on either failure iActHurtMax is
        // left unchanged and 0 is returned.
        if (GetBossActEffect(iActMaxNum, ref BossActEffect) <= 0)
        {
            return 0;
        }

        iActHurtMax = (float)BossActEffect.iAttack;

        return 1;
    }
}
