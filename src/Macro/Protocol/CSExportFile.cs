/// <summary>
/// Holds int size limits for exported data, mostly string lengths and list counts for names,
/// descriptions, tasks, pets, mail, towers and the world boss ranking. The comments call some of
/// these byte maximums, while the rest give lengths or counts without units. NAME_LENEX and
/// NAME_SIZE both hold 32 but are separate constants.
/// </summary>
public class ExportFile
{
	// 名字长度
    public const int NAME_LENEX = 32;
    //描述最大字节
    public const int DESCR_LENEX = 256;
    // 装备注释最大字节 
    public const int NOTE_LENEX = 2;	
    // 文件路径最大字节 
    public const int FILE_PATH_LENEX = 256;
    // 地区名称长度
    public const int REGION_LENEX = 16;
    // 任务名称长度
    public const int TASK_NAME_LENEX = 32;
    // 任务等级名称长度
    public const int TASK_LEVEL_LENEX = 32;
    //伙伴列表长度
    public const int PET_LIST_LENEX = 8;
    //伙伴名字
    public const int PET_NAME_LENEX = 32;
    //场景遮罩标识最多8个
    public const int SCENE_SHADE_LENEX = 8;
    //邮件内容长度
    public const int EMAIL_CONTENT_LENEX = 256;
    //出售道具的名字长度
    public const int PRODUCT_LENEX = 128;
    //名字长度
    public const int NAME_SIZE = 32;
    /// <summary>
    /// Shares the value 256 with the description, file path and mail content limits but is its own
    /// constant, so changing one leaves the others alone.
    /// </summary>
    public const int PRI_LIST_LENEX = 256;
    // 礼包VIP等级配置数量
    public const int VIP_GRADE_LIST = 16;
    //炼丹行数
    public const int CIVIL_NAME_LENEX = 32;
    //迷雾事件名字
    public const int EVENT_NAME_DESC = 128;
    //星级评分长度
    public const int STAR_LEVEL = 10;
    //日行转盘奖励名字长度 
    public const int WORSHIP_LENEX = 16;
    //资源区域个数
    public const int RESOURCEGRAB_AREA_LENEX = 5;
    //区域中场景个数
    public const int RESOURCEGRAB_SCENE_LENEX = 10;
    //场景中一个点个数
    public const int RESOURCEGRAB_SPOT_LENEX = 1000;
    //幸运转盘道具数量
    public const int TURNTABLE_ITEM_COUNT = 14;
    //本的地数
    public const int TOWER_AREA_COUNT = 10;
    //检查点数
    public const int TOWER_CHECKPOINT_COUNT = 100;
    //最多温酒数量
    public const int TOWER_SLOT_NUM = 6;
    //属性
    public const int TEAM_ATTR_TYPES = 6;
	//最多消耗
	public const int TEAM_RES_CNT = 4;
	//装备精炼道具
	public const int TEAM_ITEM_CNT = 2;
    //排行榜最多数量
    public const int WORLD_BOSS_TOP_NUM = 10;
}
