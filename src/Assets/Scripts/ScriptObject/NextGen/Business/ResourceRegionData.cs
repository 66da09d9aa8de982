/*
 * Builds the resource grab regions lazily from the area table into a static list. Each region
 * creates its scenes and each scene creates its spots, so the whole tree exists after the first
 * GetRegions. Clear drops regions and spots together so the next call rebuilds them. Timing and
 * limit figures come from the value table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源争夺的区域: 区域配置, 所含场景; 占领, 保护时间和产出上限 (数值表 300x)
/// </summary>
public class ResourceRegionData
{
	const int VR_OCCUPY_TIME = 3001;		// 占领 (战斗) 时间
	const int VR_PROTECT_TIME = 3002;		// 保护时间
	const int VR_LIMIT_COUNT = 3003;		// 资源存量上限 (每次产量的倍数)

	static List<ResourceRegionData> ms_listRegion = new List<ResourceRegionData>();

	G_ResourceArea m_areaData = new G_ResourceArea();
	List<ResourceScenceData> m_listScence = new List<ResourceScenceData>();

	ResourceRegionData(G_ResourceArea area)
	{
		m_areaData = area;
		foreach (G_ResourceScene scene in ScriptInfo.Table<G_ResourceScene>())
		{
			if (scene.iAreaID == area.iAreaID)
			{
				m_listScence.Add(new ResourceScenceData(this, scene.iSceneID));
			}
		}
	}

	/// <summary>
	/// 所有区域 (第一次用到时按配置建立, 资源点也一起建立)
	/// </summary>
	public static List<ResourceRegionData> GetRegions()
	{
		// An empty list is taken to mean not yet built; an empty area table leaves it empty, so
		// the table is scanned again on each call.
		if (ms_listRegion.Count == 0)
		{
			foreach (G_ResourceArea area in ScriptInfo.Table<G_ResourceArea>())
			{
				ms_listRegion.Add(new ResourceRegionData(area));
			}
		}
		return ms_listRegion;
	}

	/// <summary>清掉区域和资源点 (下次用到时重建)</summary>
	public static void Clear()
	{
		ms_listRegion.Clear();
		ResourceSpotData.Clear();
	}

	public List<ResourceScenceData> GetScences()
	{
		return m_listScence;
	}

	public int GetRegionID()
	{
		return m_areaData.iAreaID;
	}

	public string GetName()
	{
		return Converter.Bytes2String(m_areaData.cName);
	}

	public G_ResourceArea GetAreaData()
	{
		return m_areaData;
	}

	/// <summary>集中占领消耗的食物</summary>
	public int GetFoodCost()
	{
		return m_areaData.iFocusOccupyACTVFood;
	}

	public int GetLimitCount()
	{
		// The value is cast to int, which drops any fraction.
		return (int)GetValue(VR_LIMIT_COUNT);
	}

	public int GetTotalProtectTime()
	{
		return (int)GetValue(VR_PROTECT_TIME);
	}

	public static int GetTotalOccupyTime()
	{
		return (int)GetValue(VR_OCCUPY_TIME);
	}

	static float GetValue(int iIndex)
	{
		G_ValueRange vr = new G_ValueRange();
		if (ScriptInfo.GetValueRange(iIndex, ref vr) == 0)
		{
			// A missing ID is logged, and the default row's minimum value is still returned.
			Debug.LogError("error value range id = " + iIndex);
		}
		return vr.fMinVal;
	}
}
