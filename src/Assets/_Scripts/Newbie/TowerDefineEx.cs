/*
 * Static display tables and stateless helpers for the tower screens. TowerAreaEx and TowerMsgEx
 * are value records held in read-only dictionaries keyed by area id and message type, and the area
 * getters fall back to entry 1 for unknown ids. TowerMethod pages checkpoint ids, steps to the
 * next or previous checkpoint across area boundaries through ScriptInfo, and picks the first
 * non-empty item or resource from a cost/reward group. It also merges attribute rewards into a
 * list of type/value pairs, summing values of the same type.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-area display data: the button icon key, the name key and the background tint.
/// </summary>
public struct TowerAreaEx
{
	public string strBtIcon;
	public string strAreaName;
	public Color32 BgColor;
	
	public TowerAreaEx(string strIcon, string strName, Color32 bgColor)
	{
		strBtIcon = strIcon;
		strAreaName = strName;
		BgColor = bgColor;
	}
}

public struct TowerMsgEx
{
    public string strName;
    public OnTimeEnd fun;

    public TowerMsgEx(string Name, OnTimeEnd Fun)
    {
        strName = Name;
        fun = Fun;
    }
}


/// <summary>
/// 幻境 用到的 所有定义
/// </summary>
public  class TowerDefineEx
{
	public enum ENUM_TreasureUseType
	{
		eItem = 1,
		eRes = 2,
		eOther = 3,
	}

	public const int MAX_FAST_PASS_NUM = 3;
	public const int CP_COUNT_PER_PAGE = 10;
	public const int SLOT_COUNT_PER_CP = 2;
	public const int MAX_ADDTION_NUM = 4; // 最多4个加成 地图加成、技能加成、守护神加成、宝石加成
	public const int MAX_TEAM_PASS_NUM = 3;
	
	public const int SLOT_OPEN_FLAG = -1;	// slot 打开标记
	public const int MIN_CAN_RAIDS_FLOOR = 10; // 扫荡的最低层数
	public const int SLOT_ID_FLAG = -1; // 先用正值，最后入数据的时候再用自然数，否则分不清

	public const int MAX_ITEM_REWARD_COUNT = 4; // 随机奖励最大数 3 + 1 (东西补偿)
	public const int MAX_FIGHTRECODE = 8; // 战报最大显示数
	public const string m_strDisBg = "bg_weikaiqi1";
	public const string m_strAreaBg = "bg_anzhita";
	public const string m_strAreaBossBg = "bg_boss1";
	
	// -------------------------- 图标 ----------------------
	public static readonly Dictionary<int, TowerAreaEx> m_areaDefine = new Dictionary<int, TowerAreaEx>(){
		{1, new TowerAreaEx("bt_huo", "txt_huo", new Color32(255, 137, 93, 255))},
		{2, new TowerAreaEx("bt_tu", "txt_tu", new Color32(255, 245, 78, 255))},
		{3, new TowerAreaEx("bt_shui", "txt_shui", new Color32(12, 255, 192, 255))},
		{4, new TowerAreaEx("bt_mu", "txt_mu", new Color32(184, 255, 255, 255))},
		{5, new TowerAreaEx("bt_feng", "txt_feng", new Color32(28, 255, 36, 255))},
		{6, new TowerAreaEx("bt_an", "txt_an", new Color32(255, 255, 255, 255))},
	};

	/// <summary>
	/// Only eItem has an icon, and GetTreasureIcon falls back to that entry for every other type.
	/// </summary>
	public static readonly Dictionary<int, string> m_treasureIcon = new Dictionary<int, string>(){
		{(int)ENUM_TreasureUseType.eItem, "gd_332"},
	};

	// -------------------------- 战报 ----------------------
	public static readonly Dictionary<int, TowerMsgEx> m_towerMsg = new Dictionary<int, TowerMsgEx>(){
		{1, new TowerMsgEx("幻境战报", new OnTimeEnd(GuidePrompt.PromptTowerFight))},
		{2, new TowerMsgEx("连胜战报", new OnTimeEnd(GuidePrompt.PromptFightWin))},
	};

	// ------------------ ui 属性---------------------	// 属性
	public static Dictionary<int, string> m_AttributesName {
		// Returns the GWord.dictAttrType dictionary object itself, so changes made through this
		// property reach that shared dictionary.
		get{
			return GWord.dictAttrType;
		}
	}
	
	public static string GetAreaBtIcon(int iAreaID)
	{
		TowerAreaEx data;
		// Unknown area ids fall back to area 1's entry; GetAreaBgColor and GetAreaName use the
		// same rule.
		if(!m_areaDefine.TryGetValue(iAreaID,out data))
		{
			data = m_areaDefine[1];
		}
		return data.strBtIcon;
	}

	public static Color32 GetAreaBgColor(int iAreaID){
		TowerAreaEx data;
		if(!m_areaDefine.TryGetValue(iAreaID,out data))
		{
			data = m_areaDefine[1];
		}
		return data.BgColor;
	}

	public static string GetAreaName(int iAreaID){
		TowerAreaEx data;
		if(!m_areaDefine.TryGetValue(iAreaID,out data))
		{
			data = m_areaDefine[1];
		}
		return data.strAreaName;
	}

	public static string GetTreasureIcon(int iType){
		string strIcon = null;
		if(!m_treasureIcon.TryGetValue(iType, out strIcon)){
			strIcon = m_treasureIcon[1];
		}

		return strIcon;
	}
}

/// <summary>
/// 幻境 用到的 函数
/// </summary>
public class TowerMethod
{
	/// <summary>
	/// 得到当前CPID 所在页的子上 下限
	/// </summary>
	public static void GetPageLowHighCPID(ref G_TowerArea ta,int iCPID ,ref int iLow, ref int iHigh, ref int iPage)
	{
		int iCp = 0 ;
		// Pages start at ta.iStartCPID and each spans CP_COUNT_PER_PAGE ids. With iStartCPID 101
		// and iCPID 125 the pages are 101-110, 111-120 and 121-130, so iLow is 121, iHigh is 130
		// and iPage rises by 2 from the value passed in. iHigh is not clamped to iEndCPID. If no
		// page matches, iLow and iHigh are untouched and an error is logged.
		for(int iLatCp = ta.iStartCPID; iLatCp <= ta.iEndCPID; iLatCp += TowerDefineEx.CP_COUNT_PER_PAGE)
		{
			iCp = iLatCp + TowerDefineEx.CP_COUNT_PER_PAGE - 1;
			if( iCPID >= iLatCp && iCPID <= iCp)
			{
				// 找到界限
				iLow = iLatCp ;
				iHigh = iCp ;
				return ;
			}

			iPage ++ ;
		}

		Debug.LogError("error id = " + iCPID) ;
	}

	// --------------------------------------------------

	public static TeamItem GetOneItem(int iCostID)
	{
		G_CostRewardGroup costReward = new G_CostRewardGroup();
		if(FightTeamStructs.G_GetCostRewardGroup(iCostID, ref costReward) == 0) 
		{
			Debug.LogError("error id = " + iCostID) ;
		}

		return TowerMethod.GetOneItem(ref costReward);
	}

	public static TeamItem GetOneItem(ref G_CostRewardGroup crg)
	{
		// Returns the first item with a non-zero iID, or a default TeamItem when there is none.
		for(int i = 0; i < crg.item.Length; i++)
		{
			if(crg.item[i].iID != 0)
				return crg.item[i];
		}
		return new TeamItem();
	}

	public static TeamResoure GetOneRes(int iCostID, int iType = 0)
	{
		G_CostRewardGroup costReward = new G_CostRewardGroup();
		if(FightTeamStructs.G_GetCostRewardGroup(iCostID, ref costReward) == 0) 
		{
			Debug.LogError("error id = " + iCostID) ;
		}
		
		return TowerMethod.GetOneRes(ref costReward, iType);
	}

	public static TeamResoure GetOneRes(ref G_CostRewardGroup crg, int iType = 0)
	{
		for(int i = 0; i < crg.res.Length; i++)
		{
			if(crg.res[i].iID != 0){
				// iType 0 matches any resource; otherwise the first non-empty resource whose iID
				// equals iType is returned.
				if(crg.res[i].iID == iType || iType == 0)
					return crg.res[i];
			}
		}
		return new TeamResoure();
	}

	/// <summary>
	/// 根据slot返回侧边据点的信息,若是测开据点是右边的，就取左4个，若是左边的，就取右4个
	/// </summary>
	/// <returns>The CP data.</returns>
	/// <param name="cpData">Cp data.</param>
	public static TowerCheckpointData GetSideCPData(TowerCheckpointData cpData, int iSide){
		if(cpData == null){
			Debug.LogError("error cp data !");
			return null;
		}

		return cpData.GetSideCPData(iSide);
	}

	/// <summary>
	/// Inside an area the next id is iCPID + 1. At or past iEndCPID it jumps to iStartCPID of area
	/// iAreaID + 1, or stays on iCPID when that area has no row. A failed checkpoint or area lookup
	/// also returns iCPID unchanged.
	/// </summary>
	public static int GetNextCPID(int iCPID){
		if(iCPID == 0){	// 玩家首次
			return 1;
		}

		G_TowerCheckPoint cpInfo = new G_TowerCheckPoint();
		if(ScriptInfo.G_GetTowerCheckPoint(iCPID, ref cpInfo) == 0) 
		{
			Debug.LogError("error id = " + iCPID) ;
			return iCPID ;
		}

		G_TowerArea towerArea = new G_TowerArea();
		if(ScriptInfo.G_GetTowerArea(cpInfo.iAreaID, ref towerArea) == 0) 
		{
			Debug.LogError("error id = " + cpInfo.iAreaID) ;
			return iCPID ;
		}

		if(iCPID >= towerArea.iEndCPID){
			// 若用户打完所有据点，会一直打最后一个据点
			if(ScriptInfo.G_GetTowerArea(cpInfo.iAreaID + 1, ref towerArea) == 0){
				return iCPID;
			}
			else{
				return towerArea.iStartCPID;
			}
		}
		return  iCPID + 1;
	}

	/// <summary>
	/// Mirrors GetNextCPID: 0 and 1 both give 1. At or below iStartCPID it returns iEndCPID of area
	/// iAreaID - 1, and any failed lookup returns iCPID.
	/// </summary>
	public static int GetPreCPID(int iCPID){
		if(iCPID == 0 || iCPID == 1) // 如果是第一次
		{
			return 1 ;
		}

		G_TowerCheckPoint cpInfo = new G_TowerCheckPoint();
		if(ScriptInfo.G_GetTowerCheckPoint(iCPID, ref cpInfo) == 0) 
		{
			Debug.LogError("error id = " + iCPID) ;
			return iCPID ;
		}
		
		G_TowerArea towerArea = new G_TowerArea();
		if(ScriptInfo.G_GetTowerArea(cpInfo.iAreaID, ref towerArea) == 0) 
		{
			Debug.LogError("error id = " + cpInfo.iAreaID) ;
			return iCPID ;
		}

		if(iCPID <= towerArea.iStartCPID){
			if(ScriptInfo.G_GetTowerArea(towerArea.iAreaID - 1, ref towerArea) == 0){
				Debug.LogError("error id = " + cpInfo.iAreaID) ;
				return iCPID;
			}else{
				return towerArea.iEndCPID;
			}
		}

		return iCPID - 1;
	}

	// 访问数据库：将List<TypeValueItem>（本质是字典） ==> 数据库记录【G_AttributesReward】
	public static void ListToStruct(List<TypeValueItem> param, ref G_AttributesReward ar){
		// Copies up to the first four entries, in order, into the pairs 1 to 4. Extra entries are
		// ignored, and pairs beyond the list length keep their previous values.
		int i = 0;
		
		if(i < param.Count)
		{
			ar.iResType1 = param[i].iType;
			ar.fResNum1 = param[i].fValue;
			i ++;
		}
		if(i < param.Count)
		{
			ar.iResType2 = param[i].iType;
			ar.fResNum2 = param[i].fValue;
			i ++;
		}
		if(i < param.Count)
		{
			ar.iResType3 = param[i].iType;
			ar.fResNum3 = param[i].fValue;
			i ++;
		}
		if(i < param.Count)
		{
			ar.iResType4 = param[i].iType;
			ar.fResNum4 = param[i].fValue;
			i ++;
		}
	}
	
	// 计算数据库记录【G_AttributesReward】所含的信息，保存到outParam中。而outparm又是个字典。(outParam对应于当前具体的幻境信息，如物攻，魔攻，物防。。。)
	public static void CalTotalAttReward(int iAID, List<TypeValueItem> outParam){
		// Adds rather than replaces: a value already in outParam for the same type is summed with
		// the reward's, so calls for several reward ids build a running total.
		G_AttributesReward pAttReward = new G_AttributesReward();
		if(ScriptInfo.G_GetAttributesReward(iAID, ref pAttReward) == 0)
		{
			Debug.LogError("error id = " + iAID) ;
			return ;
		}

		if(outParam == null){
			outParam = new List<TypeValueItem>();
		}

		// Type 0 marks an unused pair and is skipped.
		if(pAttReward.iResType1 != 0){
			SetValue(pAttReward.iResType1, pAttReward.fResNum1, outParam);
		}
		
		if(pAttReward.iResType2 != 0){
			SetValue(pAttReward.iResType2, pAttReward.fResNum2, outParam);
		}
		
		if(pAttReward.iResType3 != 0){
			SetValue(pAttReward.iResType3, pAttReward.fResNum3, outParam);
		}
		
		if(pAttReward.iResType4 != 0){
			SetValue(pAttReward.iResType4, pAttReward.fResNum4, outParam);
		}
	}
	
	/// <summary>
	/// Merges by type: an existing entry with the same iType is removed and re-added at the end
	/// with the summed value. A list holding (5, 10) given (5, 2.5) ends with (5, 12.5) in the last
	/// position.
	/// </summary>
	private static void SetValue(int iType, float iValue, List<TypeValueItem> outParam){
		float iNum = 0;
		int i = 0;
		for(;i < outParam.Count; i ++)
		{
			if(outParam[i].iType == iType){
				iNum = outParam[i].fValue;
				break ;
			}
		}

		if(i < outParam.Count){
			outParam.RemoveAt(i);
		}

		TypeValueItem tvi = new TypeValueItem();
		tvi.iType = iType;
		tvi.fValue = iNum + iValue;
		outParam.Add(tvi);
	}
}
