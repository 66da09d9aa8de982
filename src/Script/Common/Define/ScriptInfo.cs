using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// 配置表读取。每张表是 Resources/Config/表名.txt (表名即行结构名, 如 G_ItemBase):
/// 以 Tab 分隔, 第一行是字段名, 以后每行一条; 数组字段的元素以 ';' 分隔, 结构元素的字段以 ',' 分隔 (按声明顺序);
/// 名字字段写文字 (存为 UTF-8, 补 0)。没有的列取 0, 数组总是按 SizeConst 补足。
/// 查询找不到时返回 0, row 只补上空的数组。
/// </summary>
public static class ScriptInfo
{
	static Dictionary<Type, IList> s_tables = new Dictionary<Type, IList>();

	/// <summary>表的所有行 (第一次使用时读入)</summary>
	public static List<T> Table<T>() where T : new()
	{
		IList rows;
		if (!s_tables.TryGetValue(typeof(T), out rows))
		{
			rows = Load<T>();
			s_tables[typeof(T)] = rows;
		}
		return (List<T>)rows;
	}

	/// <summary>找到第一条符合的行, 复制到 row, 返回 1; 没有返回 0</summary>
	public static int Find<T>(Predicate<T> match, ref T row) where T : new()
	{
		List<T> rows = Table<T>();
		int i = rows.FindIndex(match);
		if (i < 0)
		{
			// 如原来的调用 (ref 结构按值传入传出), 行不变, 只是空的数组都按长度建好
			object o = row;
			foreach (FieldInfo f in typeof(T).GetFields())
			{
				if (f.FieldType.IsArray && f.GetValue(o) == null)
				{
					f.SetValue(o, Value(f, string.Empty));
				}
			}
			row = (T)o;
			return 0;
		}
		row = (T)Copy(rows[i]);
		return 1;
	}

	/// <summary>符合的行的 ID 依次写入 ids (最多 ids.Length 个), 返回个数</summary>
	public static int Ids<T>(Func<T, int> id, ref int[] ids) where T : new()
	{
		int n = 0;
		foreach (T row in Table<T>())
		{
			int v = id(row);
			if (n < ids.Length && Array.IndexOf(ids, v, 0, n) < 0)
			{
				ids[n++] = v;
			}
		}
		return n;
	}

	static List<T> Load<T>() where T : new()
	{
		List<T> rows = new List<T>();
		TextAsset ta = Resources.Load("Config/" + typeof(T).Name) as TextAsset;
		if (ta == null)
		{
			Debug.LogError("config table missing: " + typeof(T).Name);
			return rows;
		}
		string[] lines = ta.text.TrimStart('\uFEFF').Replace("\r", "").Split('\n');
		string[] head = lines[0].Split('\t');
		FieldInfo[] fields = new FieldInfo[head.Length];
		for (int i = 0; i < head.Length; i++)
		{
			fields[i] = typeof(T).GetField(head[i].Trim());
			if (fields[i] == null)
			{
				Debug.LogError("config " + typeof(T).Name + ": no field " + head[i]);
			}
		}
		for (int l = 1; l < lines.Length; l++)
		{
			if (lines[l].Trim().Length == 0)
			{
				continue;
			}
			string[] cells = lines[l].Split('\t');
			object row = New(typeof(T));
			for (int i = 0; i < fields.Length && i < cells.Length; i++)
			{
				if (fields[i] != null)
				{
					fields[i].SetValue(row, Value(fields[i], cells[i]));
				}
			}
			rows.Add((T)row);
		}
		return rows;
	}

	// 新行: 数组字段都按 SizeConst 建好
	static object New(Type t)
	{
		object o = Activator.CreateInstance(t);
		foreach (FieldInfo f in t.GetFields())
		{
			if (f.FieldType.IsArray)
			{
				f.SetValue(o, Value(f, string.Empty));
			}
		}
		return o;
	}

	static object Value(FieldInfo f, string cell)
	{
		Type t = f.FieldType;
		if (!t.IsArray)
		{
			return Value(t, cell);
		}
		MarshalAsAttribute ma = f.GetCustomAttribute<MarshalAsAttribute>();
		int size = ma != null ? ma.SizeConst : 0;
		if (t == typeof(byte[]))
		{
			byte[] text = Encoding.UTF8.GetBytes(cell);
			byte[] b = new byte[Math.Max(size, text.Length + 1)];
			Array.Copy(text, b, Math.Min(text.Length, b.Length - 1));
			return b;
		}
		string[] parts = cell.Length > 0 ? cell.Split(';') : new string[0];
		Array a = Array.CreateInstance(t.GetElementType(), Math.Max(size, parts.Length));
		for (int i = 0; i < a.Length; i++)
		{
			a.SetValue(Value(t.GetElementType(), i < parts.Length ? parts[i] : string.Empty), i);
		}
		return a;
	}

	static object Value(Type t, string cell)
	{
		cell = cell.Trim();
		if (t.IsPrimitive)
		{
			return cell.Length > 0 ? Convert.ChangeType(cell, t, CultureInfo.InvariantCulture) : Activator.CreateInstance(t);
		}
		// 结构元素: 字段以 ',' 分隔
		object o = New(t);
		string[] parts = cell.Split(',');
		FieldInfo[] fields = t.GetFields();
		for (int i = 0; i < fields.Length && i < parts.Length; i++)
		{
			fields[i].SetValue(o, Value(fields[i], parts[i]));
		}
		return o;
	}

	// 深拷贝, 调用者改数组不影响表
	static object Copy(object o)
	{
		Array a = o as Array;
		if (a != null)
		{
			a = (Array)a.Clone();
			if (!a.GetType().GetElementType().IsPrimitive)
			{
				for (int i = 0; i < a.Length; i++)
				{
					a.SetValue(Copy(a.GetValue(i)), i);
				}
			}
			return a;
		}
		if (o == null || o.GetType().IsPrimitive)
		{
			return o;
		}
		object c = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
		foreach (FieldInfo f in c.GetType().GetFields())
		{
			if (f.FieldType.IsArray)
			{
				f.SetValue(c, Copy(f.GetValue(c)));
			}
		}
		return c;
	}

	//------------------------------------------------------------------ 道具

	public static bool GetItemBase(int iID, ref G_ItemBase row)
	{
		return Find(r => r.iID == iID, ref row) != 0;
	}

	public static bool GetItemBuff(int iID, ref G_ItemBuff row)
	{
		return Find(r => r.iID == iID, ref row) != 0;
	}

	public static bool GetItemGem(int iID, ref G_ItemGem row)
	{
		return Find(r => r.iID == iID, ref row) != 0;
	}

	public static bool GetEquipment(int iID, ref G_Equipment row)
	{
		return Find(r => r.iID == iID, ref row) != 0;
	}

	public static bool GetItemDesign(int iID, ref G_ItemDesign row)
	{
		return Find(r => r.iID == iID, ref row) != 0;
	}

	public static int G_GetItemChip(int iID, ref G_ItemChip row)
	{
		return Find(r => r.iID == iID, ref row);
	}

	public static int GetGoodsGroup(int iGroupID, ref G_GoodsGroup row)
	{
		return Find(r => r.iGroupID == iGroupID, ref row);
	}

	public static int GetGoodsWeights(int iGroupID, ref G_GoodsWeights row)
	{
		return Find(r => r.iGroupID == iGroupID, ref row);
	}

	public static int G_GetAttributesReward(int iID, ref G_AttributesReward row)
	{
		return Find(r => r.iID == iID, ref row);
	}

	public static int GetValueRange(int iIndex, ref G_ValueRange row)
	{
		return Find(r => r.iIndex == iIndex, ref row);
	}

	//------------------------------------------------------------------ 领主, 兵种, 天赋, 技能

	public static bool GetArmyBase(int iArmyID, ref G_Army row)
	{
		return Find(r => r.iArmyID == iArmyID, ref row) != 0;
	}

	public static int GetArmyList(ref int[] ids)
	{
		return Ids<G_Army>(r => r.iArmyID, ref ids);
	}

	public static int GetArmyBattle(int iArmyID, int iGrade, ref G_ArmyFighting row)
	{
		return Find(r => r.iArmyID == iArmyID && r.iGrade == iGrade, ref row);
	}

	public static bool GetClassStatus(int iClassID, ref G_ClassStatus row)
	{
		return Find(r => r.iClassID == iClassID, ref row) != 0;
	}

	public static bool GetGradeStatus(int iClassID, int iGrade, ref G_GradeStatus row)
	{
		return Find(r => r.iClassID == iClassID && r.iGrade == iGrade, ref row) != 0;
	}

	public static bool GetRankStatus(int iRank, ref G_RankStatus row)
	{
		return Find(r => r.iRank == iRank, ref row) != 0;
	}

	public static int GetMasterExperience(int iGrade, ref G_MasterExperience row)
	{
		return Find(r => r.iGrade == iGrade, ref row);
	}

	/// <summary>天赋的各条属性, 加入 list, 返回条数</summary>
	public static int GetTalentStatus(int iTalentID, List<G_TalentStatus> list)
	{
		List<G_TalentStatus> rows = Table<G_TalentStatus>().FindAll(r => r.iTalentID == iTalentID);
		foreach (G_TalentStatus r in rows)
		{
			list.Add((G_TalentStatus)Copy(r));
		}
		return rows.Count;
	}

	/// <summary>天赋组的各条属性, 加入 list, 返回条数</summary>
	public static int GetTalentGroup(int iGroupID, List<G_TalentGroup> list)
	{
		List<G_TalentGroup> rows = Table<G_TalentGroup>().FindAll(r => r.iGroupID == iGroupID);
		foreach (G_TalentGroup r in rows)
		{
			list.Add((G_TalentGroup)Copy(r));
		}
		return rows.Count;
	}

	public static int GetTalentGroupList(ref int[] ids)
	{
		return Ids<G_TalentGroup>(r => r.iGroupID, ref ids);
	}

	public static int GetSkillMain(int iID, ref G_SkillMain row)
	{
		return Find(r => r.iID == iID, ref row);
	}

	public static int GetSkillAffectData(int iID, ref G_SkillAffect row)
	{
		return Find(r => r.iID == iID, ref row);
	}

	public static int GetEquipSkillBySkill(int iSkillID, ref G_EquipSkill row)
	{
		return Find(r => r.iSkillID == iSkillID, ref row);
	}

	public static int G_GetBattleArray(int iID, ref G_BattleArray row)
	{
		return Find(r => r.iID == iID, ref row);
	}

	public static int GetPetField(int iType, ref G_PetField row)
	{
		return Find(r => r.iType == iType, ref row);
	}

	//------------------------------------------------------------------ VIP, 充值, 商店

	public static int GetVipTypeInfo(int iGrade, ref G_VipType row)
	{
		return Find(r => r.iGrade == iGrade, ref row);
	}

	/// <summary>所有 VIP 等级</summary>
	public static int GetVipGradeList(ref G_VipGradeList row)
	{
		int[] ids = new int[ExportFile.VIP_GRADE_LIST];
		row.iGradeNum = Ids<G_VipType>(r => r.iGrade, ref ids);
		row.iGradeList = ids;
		return row.iGradeNum > 0 ? 1 : 0;
	}

	public static int GetVipRoleAdd(int iPriID, ref G_VipRoleAdd row)
	{
		return Find(r => r.iPriID == iPriID, ref row);
	}

	public static int G_GetChargeData(int iPID, ref G_ChargeData row)
	{
		return Find(r => r.iPID == iPID, ref row);
	}

	public static int GetChargeList(ref int[] ids)
	{
		return Ids<G_ChargeData>(r => r.iPID, ref ids);
	}

	public static int GetMarketNormalGood(int iGoodsID, ref G_MarketNormalGoods row)
	{
		return Find(r => r.iGoodsID == iGoodsID, ref row);
	}

	public static int GetMarketNormalList(ref int[] ids)
	{
		return Ids<G_MarketNormalGoods>(r => r.iGoodsID, ref ids);
	}

	public static int GetMarketMallGood(int iGoodsID, ref G_MarketMallGoods row)
	{
		return Find(r => r.iGoodsID == iGoodsID, ref row);
	}

	public static int GetMarketMallList(ref int[] ids)
	{
		return Ids<G_MarketMallGoods>(r => r.iGoodsID, ref ids);
	}

	public static bool GetMarketBlackGood(int iGoodsID, ref G_MarketBlackGoods row)
	{
		return Find(r => r.iGoodsID == iGoodsID, ref row) != 0;
	}

	//------------------------------------------------------------------ 建筑, 城市

	public static int GetBuildingData(int iBID, ref G_Building row)
	{
		return Find(r => r.iBID == iBID, ref row);
	}

	public static int GetBuildingTypeData(int iBT, ref G_BuildingType row)
	{
		return Find(r => r.iBT == iBT, ref row);
	}

	public static int GetProductInfo(int iID, ref G_BuildingProductInfo row)
	{
		return Find(r => r.iID == iID, ref row);
	}

	public static int GetCiviliUpgrade(int iCivilGrade, ref G_CivilUpgrade row)
	{
		return Find(r => r.iCivilGrade == iCivilGrade, ref row);
	}

	public static int GetFunctionOpenByType(int iType, ref G_FunctionOpen row)
	{
		return Find(r => r.iType == iType, ref row);
	}

	public static int GetRegionResource(int iRegionID, ref G_RegionResource row)
	{
		return Find(r => r.iRegionID == iRegionID, ref row);
	}

	public static int GetRegionLink(int iRegionID, ref G_RegionList row)
	{
		return Find(r => r.iRegionID == iRegionID, ref row);
	}

	public static int GetWorshipType(int iType, ref G_WorshipType row)
	{
		return Find(r => r.iType == iType, ref row);
	}

	//------------------------------------------------------------------ 任务, 日常

	public static int GetTaskInfo(int iTaskID, ref G_TaskRelation row)
	{
		return Find(r => r.iTaskID == iTaskID, ref row);
	}

	public static int GetSubTaskInfo(int iTaskID, ref G_TaskSubTask row)
	{
		return Find(r => r.iTaskID == iTaskID, ref row);
	}

	public static int GetDuplicateTaskInfo(int iSubID, ref G_TaskDuplicate row)
	{
		return Find(r => r.iSubID == iSubID, ref row);
	}

	public static int GetDailyQuestList(ref int[] ids)
	{
		return Ids<G_DailyQuest>(r => r.iQuestID, ref ids);
	}

	public static bool GetDailyQuestRewardData(int iLevel, ref G_DailyQuestReward row)
	{
		return Find(r => r.iLevel == iLevel, ref row) != 0;
	}

	//------------------------------------------------------------------ 副本

	public static int GetWorldScene(int iWorldID, ref G_WorldScene row)
	{
		return Find(r => r.iWorldID == iWorldID, ref row);
	}

	public static int GetFightingScene(int iWorldID, int iSceneID, int iDifficulty, ref G_FightingScene row)
	{
		return Find(r => r.iWorldID == iWorldID && r.iSceneID == iSceneID && r.iDifficulty == iDifficulty, ref row);
	}

	public static int GetTeamDuplicate(int iSceneID, int iDifficulty, ref G_TeamDuplicate row)
	{
		return Find(r => r.iSceneID == iSceneID && r.iDifficulty == iDifficulty, ref row);
	}

	public static int GetSceneReward(int iSceneID, int iRewardID, ref G_SceneReward row)
	{
		return Find(r => r.iSceneID == iSceneID && r.iRewardID == iRewardID, ref row);
	}

	/// <summary>怪物组的 BOSS</summary>
	public static int GetMonsterGroupBossInfo(int iGroupID, ref G_MonsterBaseInfo row)
	{
		return Find(r => r.iGroupID == iGroupID, ref row);
	}

	//------------------------------------------------------------------ 元素塔

	public static int G_GetTowerAreaList(ref G_TowerAreaList row)
	{
		if (row.iList == null)
		{
			row.iList = new int[ExportFile.TOWER_AREA_COUNT];
		}
		row.iCount = Ids<G_TowerArea>(r => r.iAreaID, ref row.iList);
		return row.iCount > 0 ? 1 : 0;
	}

	public static int G_GetTowerArea(int iAreaID, ref G_TowerArea row)
	{
		return Find(r => r.iAreaID == iAreaID, ref row);
	}

	public static int G_GetTowerCheckPoint(int iCPID, ref G_TowerCheckPoint row)
	{
		return Find(r => r.iCPID == iCPID, ref row);
	}

	public static int G_GetTowerHelpReward(int iCPID, int iSlot, ref G_TowerHelpReward row)
	{
		return Find(r => r.iCPID == iCPID && r.iSlot == iSlot, ref row);
	}

	public static int G_GetTowerTeamReward(int iTeamRewardID, int iNum, ref G_TowerTeamReward row)
	{
		return Find(r => r.iTeamRewardID == iTeamRewardID && r.iNum == iNum, ref row);
	}

	public static int G_GetTowerProductReward(int iProductID, int iSlot, ref G_TowerProductReward row)
	{
		return Find(r => r.iProductID == iProductID && r.iSlot == iSlot, ref row);
	}

	//------------------------------------------------------------------ 资源点

	public static int G_GetResourceArea(int iAreaID, ref G_ResourceArea row)
	{
		return Find(r => r.iAreaID == iAreaID, ref row);
	}

	public static int G_GetResourceScene(int iSceneID, ref G_ResourceScene row)
	{
		return Find(r => r.iSceneID == iSceneID, ref row);
	}

	public static int G_GetResourceSpot(int iSceneID, int iSpotID, ref G_ResourceSpot row)
	{
		return Find(r => r.iSceneID == iSceneID && r.iSpotID == iSpotID, ref row);
	}

	public static int G_GetResourceQuality(int iQuality, ref G_ResourceQuality row)
	{
		return Find(r => r.iQuality == iQuality, ref row);
	}

	//------------------------------------------------------------------ 活动, 转盘, 世界BOSS

	public static int GetActiveEvent(int iAEID, ref G_ActiveEventData row)
	{
		return Find(r => r.iAEID == iAEID, ref row);
	}

	public static int GetActiveEventReward(int iAEID, ref G_ActiveEventReward row)
	{
		return Find(r => r.iAEID == iAEID, ref row);
	}

	public static int GetActiveEventType(int iType, ref G_ActiveEventType row)
	{
		return Find(r => r.iType == iType, ref row);
	}

	public static int G_GetTurntableBase(int iTurntableID, ref G_TurntableBase row)
	{
		return Find(r => r.iTurntableID == iTurntableID, ref row);
	}

	public static int G_GetTurntableRelation(int iTurntableID, ref G_TurntableRelation row)
	{
		return Find(r => r.iTurntableID == iTurntableID, ref row);
	}

	public static int G_GetBossBase(int iAEID, ref G_BossBase row)
	{
		return Find(r => r.iAEID == iAEID, ref row);
	}

	/// <summary>世界BOSS的活动ID写入 pList (iSize 字节), 返回个数</summary>
	public static int G_GetBossAEIDList(ref IntPtr pList, int iSize)
	{
		int[] ids = new int[iSize / sizeof(int)];
		int n = Ids<G_BossBase>(r => r.iAEID, ref ids);
		Marshal.Copy(ids, 0, pList, n);
		return n;
	}

	public static int G_GetBossReward(int iType, int iTop, ref G_BossReward row)
	{
		return Find(r => r.iType == iType && r.iTop == iTop, ref row);
	}

	public static int G_GetBossAct(int iActType, ref G_BossAct row)
	{
		return Find(r => r.iActType == iActType, ref row);
	}

	public static int G_GetBossActEffect(int iActNum, ref G_BossActEffect row)
	{
		return Find(r => r.iActNum == iActNum, ref row);
	}

	/// <summary>出征次数上限 (效果表的最后一档) 与其鼓舞上限</summary>
	public static int G_GetBossActMax(ref int iActMaxNum, ref int iCourageMax)
	{
		List<G_BossActEffect> rows = Table<G_BossActEffect>();
		if (rows.Count == 0)
		{
			return 0;
		}
		G_BossActEffect max = rows[0];
		foreach (G_BossActEffect r in rows)
		{
			if (r.iActNum > max.iActNum)
			{
				max = r;
			}
		}
		iActMaxNum = max.iActNum;
		iCourageMax = max.iCourage;
		return 1;
	}
}
