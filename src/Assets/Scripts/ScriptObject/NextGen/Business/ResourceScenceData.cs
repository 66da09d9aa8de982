/*
 * One scene of a resource grab region; the constructor creates a spot object for every spot row in
 * this scene.
 */
using System.Collections.Generic;

/// <summary>
/// 资源争夺的场景: 所属区域和场景里的资源点
/// </summary>
public class ResourceScenceData
{
	int m_iScenceID;
	ResourceRegionData m_regionData;
	List<ResourceSpotData> m_listSpot = new List<ResourceSpotData>();

	public ResourceScenceData(ResourceRegionData regionData, int iScenceID)
	{
		m_iScenceID = iScenceID;
		m_regionData = regionData;
		foreach (G_ResourceSpot spot in ScriptInfo.Table<G_ResourceSpot>())
		{
			if (spot.iSceneID == iScenceID)
			{
				m_listSpot.Add(new ResourceSpotData(regionData, this, spot.iSpotID));
			}
		}
	}

	/// <summary>资源点的键: 场景ID和资源点ID</summary>
	public static int MakeKey(int iScenceID, int iSpotID)
	{
		// Keys stay distinct only while spot IDs are below the multiplier, because a larger spot
		// ID would overlap the next scene's range.
		return iScenceID * ExportFile.RESOURCEGRAB_SPOT_LENEX + iSpotID;
	}

	public int GetID()
	{
		return m_iScenceID;
	}

	public ResourceRegionData GetRegionData()
	{
		return m_regionData;
	}

	public List<ResourceSpotData> GetSpots()
	{
		return m_listSpot;
	}
}
