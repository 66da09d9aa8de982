/*
 * Fixed tables for the town's buildings. Each building type maps to a skin name and an ordered
 * list of function buttons. A list of building IDs gives the buildings set up in town. A
 * grade-to-skin table feeds BuildingDataInfo.SetCiviliGrade, which takes the entry with the
 * largest key not above the civilization grade; for example, grade 7 maps to skin 3. Two tables
 * give the icon and text sprite names for every function button except eErrorType: the five
 * production buttons share one text sprite but keep their own icons.
 */
using System.Collections.Generic;

/// <summary>
/// 建筑的固定定义: 每种建筑类型的皮肤与功能按钮, 城中的建筑列表, 文明等级与建筑外观
/// </summary>
public static class BuildingDefine
{
	/// <summary>
	/// Pairs a skin name with the ordered function buttons for one building type.
	/// </summary>
	public class TypeDefine
	{
		public string strSkinName;							// 贴图: DynamicPrefabs/Building/皮肤/皮肤+序号
		public List<E_BuildingFunctionType> funList;		// 功能面板的按钮 (为空时点击直接执行 BuildingFunctionPanel.m_buildingFun)

		/// <summary>
		/// Buttons keep the order of the arguments; passing none gives an empty list, not null.
		/// </summary>
		public TypeDefine(string skin, params E_BuildingFunctionType[] funs)
		{
			strSkinName = skin;
			funList = new List<E_BuildingFunctionType>(funs);
		}
	}

	/// <summary>
	/// Keyed by E_BuildingType, and built once when the class is first used. Types with the same
	/// role reuse the same buttons under their own skins: both food producers get food production
	/// plus details, and the 铁匠铺 entry carries the five item buttons.
	/// </summary>
	public static Dictionary<E_BuildingType, TypeDefine> m_typeDefine = new Dictionary<E_BuildingType, TypeDefine>()
	{
		{ E_BuildingType.基地,     new TypeDefine("jidi", E_BuildingFunctionType.eSeeCivili, E_BuildingFunctionType.eSacrifice) },
		{ E_BuildingType.民居,     new TypeDefine("minju") },
		{ E_BuildingType.农田,     new TypeDefine("nongtian", E_BuildingFunctionType.eProductFood, E_BuildingFunctionType.eSeeDetails) },
		{ E_BuildingType.农场,     new TypeDefine("nongchang", E_BuildingFunctionType.eProductFood, E_BuildingFunctionType.eSeeDetails) },
		{ E_BuildingType.淘金场,   new TypeDefine("taojinchang", E_BuildingFunctionType.eProductGold, E_BuildingFunctionType.eSeeDetails) },
		{ E_BuildingType.兵营,     new TypeDefine("bingying", E_BuildingFunctionType.eTrainSoldier, E_BuildingFunctionType.eAdvancedSoldier) },
		{ E_BuildingType.洞穴,     new TypeDefine("dongxue") },
		{ E_BuildingType.驯龙场,   new TypeDefine("xunlongchang", E_BuildingFunctionType.ePetHatch, E_BuildingFunctionType.ePetTrain, E_BuildingFunctionType.eCaveSearch) },
		{ E_BuildingType.图腾,     new TypeDefine("tuteng") },
		{ E_BuildingType.伐木场,   new TypeDefine("famuchang", E_BuildingFunctionType.eProductWood, E_BuildingFunctionType.eSeeDetails) },
		{ E_BuildingType.采石场,   new TypeDefine("caishichang", E_BuildingFunctionType.eProductStone, E_BuildingFunctionType.eSeeDetails) },
		{ E_BuildingType.采矿场,   new TypeDefine("caikuangchang", E_BuildingFunctionType.eProductOre, E_BuildingFunctionType.eSeeDetails) },
		{ E_BuildingType.资源场,   new TypeDefine("ziyuanchang") },
		{ E_BuildingType.城门,     new TypeDefine("chuansongmen") },
		{ E_BuildingType.魏晋塔,   new TypeDefine("yuansuta") },
		{ E_BuildingType.战队boss, new TypeDefine("zaowuzhuyiji") },
		{ E_BuildingType.附魔神殿, new TypeDefine("fumoshendian", E_BuildingFunctionType.eEnchat) },
		{ E_BuildingType.河流,     new TypeDefine("heliu") },
		{ E_BuildingType.沙漠,     new TypeDefine("shamo") },
		{ E_BuildingType.铁匠铺,   new TypeDefine("tiejiangpu", E_BuildingFunctionType.eItemStrenght, E_BuildingFunctionType.eItemWash,
		                               E_BuildingFunctionType.eItemInherit, E_BuildingFunctionType.eItemMosaic, E_BuildingFunctionType.eItemMix) },
		{ E_BuildingType.集市,     new TypeDefine("jishi") },
		{ E_BuildingType.竞技场,   new TypeDefine("jingjichang", E_BuildingFunctionType.eFight) },
		{ E_BuildingType.副本,     new TypeDefine("fuben") },
		{ E_BuildingType.科技馆,   new TypeDefine("kejiguan", E_BuildingFunctionType.eSeeDetails) },
	};

	public static TypeDefine GetTypeDefine(int iBuildingType)
	{
		// Casts the int straight to E_BuildingType; a type missing from m_typeDefine throws
		// KeyNotFoundException rather than returning null.
		return m_typeDefine[(E_BuildingType)iBuildingType];
	}

	// 城中所有建筑的ID (BuildingManager.InitAllBuilding)
	public static readonly List<int> m_InitList = new List<int>()
	{
		(int)E_BuildingID.图腾,   (int)E_BuildingID.民居1,  (int)E_BuildingID.副本,    (int)E_BuildingID.科技馆,
		(int)E_BuildingID.民居4,  (int)E_BuildingID.农田,   (int)E_BuildingID.淘金场,  (int)E_BuildingID.兵营,
		(int)E_BuildingID.农田4,  (int)E_BuildingID.洞穴,   (int)E_BuildingID.驯龙场,  (int)E_BuildingID.铁匠铺,
		(int)E_BuildingID.竞技场, (int)E_BuildingID.集市,   (int)E_BuildingID.民居2,   (int)E_BuildingID.农田2,
		(int)E_BuildingID.淘金场2, (int)E_BuildingID.民居3, (int)E_BuildingID.农田3,   (int)E_BuildingID.淘金场3,
		(int)E_BuildingID.伐木场, (int)E_BuildingID.采石场, (int)E_BuildingID.淘金场4, (int)E_BuildingID.采矿场,
		(int)E_BuildingID.资源场, (int)E_BuildingID.传送门, (int)E_BuildingID.元素塔,  (int)E_BuildingID.造物主遗迹,
		(int)E_BuildingID.附魔神殿,
	};

	// 文明等级 -> 建筑外观改变后所属的文明等级 (文明升到这些等级时建筑换外观)
	public static readonly Dictionary<int, int> m_CiviliAndBuildingSkin = new Dictionary<int, int>()
	{
		{ 1, 1 },
		{ 2, 2 },
		{ 3, 3 },
	};

	// 功能按钮的图标
	public static readonly Dictionary<E_BuildingFunctionType, string> m_btIconName = new Dictionary<E_BuildingFunctionType, string>()
	{
		{ E_BuildingFunctionType.eUpgrade,         "icon_shengji" },
		{ E_BuildingFunctionType.eSeeDetails,      "icon_xiangqing" },
		{ E_BuildingFunctionType.eProductFood,     "icon_shiwu" },
		{ E_BuildingFunctionType.eProductWood,     "icon_mucai" },
		{ E_BuildingFunctionType.eProductOre,      "icon_kuangshi" },
		{ E_BuildingFunctionType.eProductStone,    "icon_shicai" },
		{ E_BuildingFunctionType.eProductGold,     "icon_jinbi" },
		{ E_BuildingFunctionType.eTrainSoldier,    "icon_xunlian" },
		{ E_BuildingFunctionType.eAdvancedSoldier, "icon_jinjie" },
		{ E_BuildingFunctionType.eSacrifice,       "icon_jitian" },
		{ E_BuildingFunctionType.eCaveSearch,      "icon_tansuo" },
		{ E_BuildingFunctionType.eItemStrenght,    "icon_qianghua" },
		{ E_BuildingFunctionType.eItemWash,        "icon_xilian" },
		{ E_BuildingFunctionType.eItemInherit,     "icon_chuancheng" },
		{ E_BuildingFunctionType.eItemMosaic,      "icon_xiangqian" },
		{ E_BuildingFunctionType.eItemMix,         "icon_hecheng" },
		{ E_BuildingFunctionType.eFight,           "icon_tiaozhan" },
		{ E_BuildingFunctionType.eEntryShop,       "icon_shangdian" },
		{ E_BuildingFunctionType.eSeeCivili,       "icon_wenming" },
		{ E_BuildingFunctionType.ePetHatch,        "icon_fuhua" },
		{ E_BuildingFunctionType.ePetTrain,        "icon_peiyang" },
		{ E_BuildingFunctionType.eEnchat,          "icon_fumo" },
		{ E_BuildingFunctionType.eWorldBoss,       "icon_shijieboss" },
	};

	// 功能按钮的文字图
	public static readonly Dictionary<E_BuildingFunctionType, string> m_btTextName = new Dictionary<E_BuildingFunctionType, string>()
	{
		{ E_BuildingFunctionType.eUpgrade,         "txt_shengji" },
		{ E_BuildingFunctionType.eSeeDetails,      "txt_xiangqing" },
		{ E_BuildingFunctionType.eProductFood,     "txt_shengchan" },
		{ E_BuildingFunctionType.eProductWood,     "txt_shengchan" },
		{ E_BuildingFunctionType.eProductOre,      "txt_shengchan" },
		{ E_BuildingFunctionType.eProductStone,    "txt_shengchan" },
		{ E_BuildingFunctionType.eProductGold,     "txt_shengchan" },
		{ E_BuildingFunctionType.eTrainSoldier,    "txt_xunlian" },
		{ E_BuildingFunctionType.eAdvancedSoldier, "txt_jinjie" },
		{ E_BuildingFunctionType.eSacrifice,       "txt_jitian" },
		{ E_BuildingFunctionType.eCaveSearch,      "txt_tansuo" },
		{ E_BuildingFunctionType.eItemStrenght,    "txt_qianghua" },
		{ E_BuildingFunctionType.eItemWash,        "txt_xilian" },
		{ E_BuildingFunctionType.eItemInherit,     "txt_chuancheng" },
		{ E_BuildingFunctionType.eItemMosaic,      "txt_xiangqian" },
		{ E_BuildingFunctionType.eItemMix,         "txt_hecheng" },
		{ E_BuildingFunctionType.eFight,           "txt_tiaozhan" },
		{ E_BuildingFunctionType.eEntryShop,       "txt_shangdian" },
		{ E_BuildingFunctionType.eSeeCivili,       "txt_wenming" },
		{ E_BuildingFunctionType.ePetHatch,        "txt_fuhua" },
		{ E_BuildingFunctionType.ePetTrain,        "txt_peiyang" },
		{ E_BuildingFunctionType.eEnchat,          "txt_fumo" },
		{ E_BuildingFunctionType.eWorldBoss,       "txt_shijieboss" },
	};
}
