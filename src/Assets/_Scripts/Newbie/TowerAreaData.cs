/*
 * Static store of the player's tower progress and a cache of checkpoint data built on first
 * request. A checkpoint at or below iMyMaxCPID counts as passed, and Clear resets the cache, the
 * current checkpoint and the progress.
 */
using System.Collections.Generic;

/// <summary>
/// 幻境 (元素塔) 数据: 我通过的最高据点, 各据点的数据
/// </summary>
public class TowerAreaData
{
	public const int PROTECT_TIME = 1800;			// 占领后的保护时间 (秒)
	public const int MAX_BE_HELPED_NUM = 3;			// 一个槽最多被好友帮助的次数

	public static int iMyMaxCPID = 0;				// 我通过的最高据点

	static Dictionary<int, TowerCheckpointData> ms_dictCP = new Dictionary<int, TowerCheckpointData>();

	/// <summary>当前查看的据点 (占领结果更新它)</summary>
	public static TowerCheckpointData curCPData = null;

	public static bool IsCheckpointPass(int iCPID)
	{
		return iCPID <= iMyMaxCPID;
	}

	/// <summary>
	/// 据点数据 (第一次用到时按配置建立, iFloor 为在区域里的第几个据点)
	/// </summary>
	public static TowerCheckpointData GetCheckpoint(int iCPID)
	{
		TowerCheckpointData data;
		if (!ms_dictCP.TryGetValue(iCPID, out data))
		{
			G_TowerCheckPoint cp = new G_TowerCheckPoint();
			G_TowerArea area = new G_TowerArea();
			if (ScriptInfo.G_GetTowerCheckPoint(iCPID, ref cp) == 0 || ScriptInfo.G_GetTowerArea(cp.iAreaID, ref area) == 0)
			{
				return null;
			}

			// The floor is the position within the area; for example, checkpoint 12 in an area
			// starting at 10 gets 3. Ids missing from the config return null and are not cached.
			data = new TowerCheckpointData(iCPID, iCPID - area.iStartCPID + 1);
			ms_dictCP.Add(iCPID, data);
		}
		return data;
	}

	public static void Clear()
	{
		ms_dictCP.Clear();
		curCPData = null;
		iMyMaxCPID = 0;
	}
}
