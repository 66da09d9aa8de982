public static partial class GSTR
{	
	#region GSx
	
	//平台状态
	public const string ERR_DiskFull = "磁盘剩余空间不足！（需要{0}M，剩余{1}M）";
	
	//网络状态
	public const string ERR_NetError = "请确保网络正常后再登录游戏!";
	/// <summary>
	/// Four segments divided by the NUL character (\0): a heading, the message, then two choice
	/// labels, retry and quit. Other ASK_ strings follow this layout. The NUL is separate from the
	/// \n newline that some bodies contain, so a newline never splits a segment.
	/// </summary>
	public const string ASK_NetError = "网络错误\0无法建立网络连接，请检查你的网络后重试\0重试\0退出";
	/// <summary>
	/// Differs from TIP_CONNECTING only in letter case. C# names are case-sensitive, so both
	/// constants exist and hold different texts.
	/// </summary>
	public const string TIP_Connecting = "奋力连接中.....";
	public const string ERR_DBConnectFail = "数据库连接失败!";
	public const string ERR_LoginFail_ValidateFail = "身份验证过期，请重新登录！";
	/// <summary>
	/// The second segment is empty. This dialog has a heading and two labels (reconnect, quit) but
	/// no body text.
	/// </summary>
	public const string ERR_LoginFail_DataIncomplete = "登录失败\0\0重连\0退出";
    public const string WRN_ForceLogout = "系统已强制您下线，请重新登录";
    public const string WRN_PlayerFull = "当前服务器人数过多，请选择其他服务器";
	public const string WRN_OtherClientLogin = "账号在其他地方登陆";

	//账号绑定
    public const string ERR_AccountExists = "账户名已存在";
	public const string ERR_AccountLength = "账户名尺寸错误";
    public const string ERR_InvalidAccount = "帐号错误";
    public const string ERR_InvalidPassword = "帐号密码错误";
    /// <summary>
    /// {0} is a string.Format placeholder for the customer-service contact. The caller supplies
    /// that value, since it is not stored here.
    /// </summary>
    public const string ERR_LoginFail_Suggest = "账号若无法正常登陆请使用快速登陆，或联系客服{0}";
    public const string ERR_LoginFail_DB = "数据库错误";
    /// <summary>
    /// Same text as ERR_BindAccount_Unkown. They are separate constants, so editing one leaves the
    /// other unchanged.
    /// </summary>
    public const string ERR_LoginFail_Unkown = "未知错误";
    public const string ERR_Account_Ban = "账号已被封！";
    public const string TIP_BindAccount_Suc = "账号绑定成功！";
    public const string ERR_BindAccount_Noneed = "没有需要绑定账号！";
    public const string ERR_BindAccount_Fail = "账号绑定失败！";
    public const string ERR_BindAccount_Unkown = "未知错误";

	//SelectLord
	public const string TIP_NoServerList="无服务器列表";
	public const string TIP_ServerMaintenance="服务器正在维护！";
	public const string ERR_LoadServerListFail="加载游戏列表失败";


	/// <summary>
	/// Same four-segment layout as ASK_NetError: heading, question, confirm label, cancel label.
	/// </summary>
	public const string ASK_QuitGame="退出游戏\0确认要退出游戏吗？\0确认\0取消";

	/// <summary>
	/// Unlike the other ASK_ strings it has no NUL separators, so it is one plain text with no
	/// heading or labels.
	/// </summary>
	public const string ASK_GoChargeForDiamond="您的钻石不足，是否进行充值？";
	
	/// <summary>
	/// {0} takes the required lord level. Formatting with 15 gives a message that lord level 15 is
	/// needed.
	/// </summary>
	public const string ERR_GradeFail_Higher="需要领主等级达到{0}";

	/// <summary>
	/// The failure-code tables in GSTR_Dictionary.cs use this text for data-error rows in the
	/// bag-slot, item-use and fight-team tables. Changing it changes all those rows.
	/// </summary>
	public const string ERR_NET_MSG_DATA_ERROR		=	"数据错误";

	#region 技能系统 //升级技能 升级潜能 突破军衔
	public const string ERR_NET_MSG_LACK_OF_EXP				= 	"经验值不足";
	public const string ERR_NET_MSG_HIGHEST_LEVEL			=	"已经到达最高等级";
	public const string ERR_NET_MSG_LACK_OF_PRESTIGE		= 	"声望不足";
	
	/// <summary>
	/// Same text as ERR_NET_MSG_HIGHEST_LEVEL, though it sits in the rank group. The two are
	/// independent constants.
	/// </summary>
	public const string ERR_NET_MSG_HIGHEST_RANK			=	"已经到达最高等级";
	public const string ERR_NET_MSG_LACK_OF_TALENT			=	"潜能点数不足";
	public const string ERR_NET_MSG_NO_PREV_TALENT			=	"前置神器未激活";
	public const string ERR_NET_MSG_NO_MASTER_GRADE			=	"领主等级不足";
	public const string ERR_NET_MSG_LEARNED_TALENT			=	"您已经激活了这个神器";
	
	public const string ERR_NET_MSG_NO_SKILL				=	"未学会这个技能";
	public const string ERR_NET_MSG_POS_ERR					=	"技能位置错误";
	public const string ERR_NET_MSG_LACK_OF_SKILLSOUL		=	"技魂点数不足";
	public const string ERR_NET_MSG_LACK_OF_LEVEL			=	"未达到需要等级";
	public const string ERR_NET_MSG_LEARNED_SKILL			=	"您已经学会了这个技能";
	#endregion
	
	#region 出售道具， 装备锻造
	/// <summary>
	/// dictErrorInfo reuses this text for EUI_NO_INBAG. It also reuses ERR_NET_MSG_ITEM_CANNOT_SELL
	/// for EUI_NO_SELL.
	/// </summary>
	public const string ERR_NET_MSG_ITEM_MUST_INBAG		=	"道具必须放在背包内";
	public const string ERR_NET_MSG_ITEM_CANNOT_SELL	=	"该道具无法出售";
	
	/// <summary>
	/// Gold and diamond shortage texts are repeated across groups (region, task, world) and as
	/// inline literals in the dictionaries. Each is its own constant, so changing one does not
	/// update the others.
	/// </summary>
	public const string ERR_NET_MSG_LACK_OF_GOLD		=	"金币不足";
	public const string ERR_NET_MSG_LACK_OF_FOOD		=	"食物不足";
	public const string ERR_NET_MSG_LACK_OF_DIAMOND		=	"钻石不足";
	public const string ERR_NET_MSG_LACK_OF_STONE		= 	"强化石不足";
	
	/// <summary>
	/// Both possible reasons, level and quality, are written into one text, because no placeholder
	/// chooses between them.
	/// </summary>
	public const string ERR_NET_MSG_CANNOT_FORGE		=	"该装备无法洗练（等级不足/品质不足）";
	public const string ERR_NET_MSG_HIGHEST_EQUIP_LEVEL	= 	"已经强化到最高等级";
	public const string ERR_NET_MSG_MAX_EQUIP_SLOT		= 	"已经达到最多插孔数";
	public const string ERR_NET_MSG_INHERIT_NO_SRC		= 	"被继承装备的强化等级不足";
	public const string ERR_NET_MSG_INHERIT_NO_DIFF		= 	"继承的双方是同一件装备";
	#endregion
	
	//军队系统
	public const string ERR_NET_MSG_LACK_OF_ARMYCAMP	= "兵营等级不足";
	public const string ERR_NET_MSG_LACK_OF_ARMYLEVEL	= "军队等级不足";
	public const string ERR_NET_MSG_MAX_COOLDOWN		= "冷却时间达到上限";
	/// <summary>
	/// ErrTxtIncBagSlot reuses this text for EIB_NO_MORE.
	/// </summary>
	public const string ERR_NET_MSG_MAX_BAG_SLOT		= "背包格子已达到最大数量";
	public const string ERR_NET_MSG_NO_RANK				= "没有这个军衔等级";
	
	public const string ERR_NET_MSG_HAS_REQ				= "已经领取";

	
	
	
	
	public const string ERR_CLI_NOT_READY_INHERIT		= "请拖放装备到两个继承槽内";
	
	public const string TIP_INHERIT_SUCCESS				= "继承成功";
	public const string TIP_NOT_CONNECTED				= "没有网络连接";
	public const string TIP_CONNECTING					= "正在连接...";
	public const string TIP_RANK_UPGRADE_SUC			= "军衔提升成功！";
	public const string TIP_MASTER_MUST_EMBATTLE		= "领主必须上阵";
	public const string TIP_CHOOSE_SKILL_FIRST			= "请选择一个技能";
	public const string TIP_MASTER_UPGRADE_TO			= "领主等级到达";
	public const string TIP_TOO_MANY_EMBATTLE			= "上阵单位过多";
	public const string TIP_CASTSLOT_FULL				= "没有空余的技能栏";
	public const string TIP_SKILL_EQUIPED				= "该技能已装备";
    public const string TIP_Operation_TooOften			= "请稍后再进行此操作";
    public const string TIP_CONNECT_TIMEOUT             = "连接超时";

	/// <summary>
	/// Two segments: a heading, then a body where {0} is the diamond cost and {1} the number of
	/// slots added. The body holds a newline and a green bracket colour tag closed by [-].
	/// Formatting with 50 and 5 gives a body saying 50 diamonds are spent and 5 slots are added.
	/// </summary>
	public const string ASK_INCREACE_BAGSLOT			= "扩展背包\0需要消耗{0}钻石, 确认扩展吗？\n[00ff00]本次扩充可增加{1}个背包格子[-]";
    /// <summary>
    /// Same two-segment layout, with only {0}, the gold cost of opening the slot.
    /// </summary>
    public const string ASK_PUNCH_EQUIP                 = "装备打孔\0打开这个孔位将消耗{0}金币, 确认打孔吗？";

    public const string MSG_WAITING_FOR_MASTERDATA      = "正在获取领主数据......";    
    public const string PROMPT_TALENT_CAN_LEARN         = "新潜能可学"; //潜能可学习提示    
    public const string PROMPT_GET_NEW_SKILL            = "学会新技能"; //学到新技能提示     
    public const string PROMPT_RANK_CAN_UPGRADE         = "军衔可提升"; //军衔可以提升的提示  
    public const string PROMPT_FULL_STAMINA             = "体力满了啊"; //体力满了提示  
    public const string PROMPT_COMBAT_FAIL              = "您输了，回去再练10年"; //战败提示  
	public const string PROMPT_CITY_EVENT               = "打雷了，下雨了，快去收衣服啊"; //世界事件提示
	public const string PROMPT_WORKER_IDLE              = "工人偷懒了"; //工人偷懒提示  
    public const string PROMPT_HARVEST                  = "种瓜得瓜，种豆得豆"; //收获提示  
    public const string PROMPT_GET_EQUIPMENT            = "获得了一件装备，变的更加强力了"; //得到一件装备的提示
	//军队布阵
	public const string ERR_ARMY_ID						= "布阵失败：错误的士兵信息";
	public const string ERR_ARMY_CAMP					= "布阵失败：错误的兵营信息";
	public const string ERR_ARMY_MASTER					= "布阵失败：领主不在阵位";
	public const string ERR_ARMY_DUP					= "布阵失败：重复的士兵";
	public const string ERR_ARMY_COUNT					= "布阵失败：上阵人数过多";
	
	//礼包
	public const string TIP_SMS_SEND_SUC = "短信发送成功";
	public const string TIP_END_FIRST_CHARGE = "您已完成了首充活动";
	public const string ERR_PLATFORM_ANDROID = "需要在安卓平台";
	/// <summary>
	/// The order amount is written into the text, not a placeholder, so it has to be edited here
	/// directly.
	/// </summary>
	public const string ERR_SMS_RMB = "短信支付仅支持10元订单";
	public const string ERR_SMS_CLOSED = "短信支付未开启";

    //纹章系统
    public const string ERR_CHOOSE_NO_ELM_FOR_EAT = "请至少选择一个纹章或者微粒进行吞噬！";



    //商店
    public const string ERR_FUNC_LOCK = "该功能尚未开启";
    public const string ERR_PersonalShop_SoldOut = "您的角色已购买完该道具，终身无法再购买该限购道具。";
    public const string ERR_Shop_SoldOut = "该道具已售罄";

    public const string TIP_EAT_ELM_SUC = "吞噬成功！";
    /// <summary>
    /// Named TIP_ but laid out as a dialog: heading, NUL, then a body with a newline in it.
    /// </summary>
    public const string TIP_EatElm_All = "一键吞噬\0自动选择最优的纹章，吞噬其他未装备的纹章和微粒。\n确认要执行吗？";
	public const string TIP_EatElm_MaxLevel = "等级到达上限，无法吞噬";
	public const string TIP_EatElm_LackCost = "消耗资源不足，无法吞噬";


    public const string ERR_EatElm_MaxLevel = "纹章等级到达上限";
    public const string ERR_FORBIG_SWITCH_FLAG = "战旗上的纹章进入了吞噬模式，禁止切换战旗";
    /// <summary>
    /// {0} is the battle-flag level needed before this slot unlocks.
    /// </summary>
    public const string TIP_UnlockFlagSlot = "解锁该孔位需要战旗提升至{0}级";
    public const string ERR_BattleFlag_MaxLevel = "战旗已达到最高等级！";


    public const string ERR_LockElm_Equipped = "不能锁定已装备的纹章";
    public const string ERR_EatElm_NotFoundElm = "没有可以吞噬的纹章或者微粒";
    public const string ERR_EatElm_NoPriority = "不能吞噬品质更高的纹章";
    public const string ERR_EatElm_ForbidMove = "吞噬模式中，不允许移动纹章或微粒";
    /// <summary>
    /// Heading, NUL, then a body where {0} names the emblems in the current selection.
    /// </summary>
    public const string TIP_EatFineMarrow = "吞噬纹章\0您当前吞噬的纹章中包括{0}，是否确认吞噬？";
	public const string TXT_FightTeam_Name                = "战队名称";
	public const string TXT_FightTeam_Announce            = "欢迎来到部落！";
	/// <summary>
	/// The run of spaces before {0} is part of the value and sets the gap before the inserted cost.
	/// </summary>
	public const string TXT_CreateFightTeam_Cost          = "创建需要花费        {0}";
	
	/// <summary>
	/// {0} is the character limit. The limit itself is not stored in this constant.
	/// </summary>
	public const string ERR_FightTeam_Name_Length	      = "战队名称不可以超过{0}个字符";
	public const string ERR_FightTeam_Name_Empty	      = "请输入战队名称！";
	public const string TXT_Default_RecruitInfo	          = "欢迎来到部落！";
    public const string TIP_FightTeam_Upgrade             = "你的战队升到了{0}级！";
	/// <summary>
	/// The heading is wrapped in an orange colour tag, followed by NUL and the warning body. The
	/// dismiss and leader-quit texts below use the same layout, with their own colours.
	/// </summary>
	public const string WRN_QuitFightTeam	              = "[FF8401]退出战队[-]\0当前贡献度会清空，请慎重考虑！";
	public const string WRN_DismissFightTeam              = "[FF8401]解散战队[-]\0所有战队成员的贡献度会清空，请慎重考虑！";
	public const string ERR_LeaderQuitFightTeam           = "[FF0000]出错了！[-]\0队长不能退出战队。";
	public const string ERR_FTBless_MaxGrade              = "科技已达到等级上限";
	public const string ERR_FTBless_UpperGrade              = "需要提升战队等级才可以升级该科技。";
    public const string ERR_FightTeam_UpperGrade          = "战队已达到等级上限";
    /// <summary>
    /// Two placeholders, the current level then the target level. Formatting with 3 and 5 gives a
    /// message that the team level cannot go from 3 to 5.
    /// </summary>
    public const string ERR_FightTeam_JumpUpgrade         = "战队等级不能从{0}提升到{1}";
	/// <summary>
	/// {0} sits inside a green tag, so the inserted boss name shows in colour. The boss tips
	/// further down do the same.
	/// </summary>
	public const string ERR_FightTeam_KillBoss            = "需要击杀BOSS[00FF00]{0}[-]";
	
	public const string ERR_SummonJoin_NoFightTeam        = "需要加入一个战队才能进入造物主遗迹";
	public const string ERR_SummonJoin_NeedFtGrade        = "需要战队等级达到{0}才可进入幻境";
	public const string ERR_SummonJoin_NeedBuilding       = "需要拥有造物主遗迹才可进入幻境";
	public const string ERR_SummonFail_FightTeamGrade     = "战队等级不足，不能开启召唤法阵";
	public const string ERR_SummonFail_NotLeader          = "您不是战队队长，不能开启召唤法阵";
	public const string ERR_SummonChest_Opened            = "这个宝箱已经被打开了！";
	public const string ERR_SummonChest_Normal            = "您已经领取了一个普通宝箱";
	public const string ERR_SummonChest_VIP               = "您已经领取了一个VIP宝箱";
	public const string ERR_SummonChest_NotVIP            = "您不是VIP，不能领取VIP宝箱";
	public const string ERR_SummonChest_NoFight            = "您没有参加本次挑战，不能打开宝箱";
	/// <summary>
	/// {0} is the minimum number of participants needed for the challenge.
	/// </summary>
	public const string ERR_SummonFight_Involed          = "参与人数少于{0}人，无法进行挑战！";
	public const string ERR_FightTeam_NotLeader           = "您不是战队队长";
    public const string ERR_FightTeam_NoTeam              = "你目前还没有加入任何战队！";

	public const string TIP_FightTeam_InviteSuc           = "已成功发出邀请";
	public const string TIP_CLAN_BOSS_SOMMON              = "战队BOSS已经被召唤！";
	public const string TIP_BossDefeated                  = "已经击败了BOSS[00FF00]{0}[-]，快去查看战果吧";
	public const string TIP_BossSummoning                 = "正在召唤BOSS[00FF00]{0}[-]，快去协助挑战吧";
	public const string ERR_BossSummonCount               = "今天召唤次数已经用尽";
	/// <summary>
	/// Heading, NUL, then a body where {0} is the donated item's name. The quantity of one is fixed
	/// text.
	/// </summary>
	public const string TIP_DonateItem		              = "捐献道具\0此次捐献需要消耗1个{0}，是否确认捐献？";

	public const string TIP_DONATE_SUCCESS                = "捐献成功";
	public const string TIP_DONATE_FAIL                   = "捐献失败";

	public const string ERR_FIGHTTEAM_BLESS_UPGRADE_FAIL  = "科技升级失败";

	public const string TIP_DISMISS_CLAN_BOSS             = "召唤法阵解散了";
	public const string TIP_SET_ELITE_SUC                 = "出战设置成功";
	/// <summary>
	/// Paired with ASK_MEMBER_LEAVE_SUMMON below. The leader text says closing shuts the summon
	/// circle, and the member text says closing only leaves it.
	/// </summary>
	public const string ASK_LEADER_LEAVE_SUMMON           = "提示\0关闭界面会关闭召唤法阵，是否确定？";
	public const string ASK_MEMBER_LEAVE_SUMMON           = "提示\0关闭界面会离开召唤法阵，是否确定？";
	public const string TIP_LEAVE_SUMMON_BOSS             = "您离开了召唤法阵";

	public const string ENCHANT_ERROR_REAPPLY             = "您已经领取过该奖励";
	public const string ENCHANT_ERROR_CANNOT              = "还没有达到领取条件，继续努力吧";
	public const string ENCHANT_ERROR_ITEM_ERR            = "条件不足，无法使用该道具";
	/// <summary>
	/// Heading, NUL, then a body asking whether to use the item even though some enchant conditions
	/// are not met.
	/// </summary>
	public const string ENCHANT_ERROR_WARRNING			  = "提示\0您有几项附魔属性没有达到条件，可能无法升级，是否任然使用该道具?";

    /// <summary>
    /// The yellow tag opens before the text and closes after the trailing newline. The line break
    /// falls inside the coloured span, and whatever follows starts uncoloured on a new line.
    /// </summary>
    public const string TXT_FightTeamUpgrade_Locked       = "[FFFF00]升至{0}级可解锁：\n[-]";
    public const string TXT_FightTeamUpgrade_Unlocked     = "[FFFF00]等级{0}已解锁：\n[-]";

    public const string TXT_BattleFlagUpgrade_Cap         = "升至{0}级可获得";
    /// <summary>
    /// {0} is the number of the unlocked emblem slot and {1} the bonus percentage. The % is literal
    /// because string.Format treats only braces as special. Formatting with 3 and 10 gives slot 3
    /// unlocked and a 10% bonus rise.
    /// </summary>
    public const string TXT_BattleFlagUpgrade_Effect      = "解锁第{0}个纹章位\n纹章加成提升{1}%";
	/// <summary>
	/// Three placeholders: {0} is the participant count, {1} a line of text inserted between, and
	/// {2} the minimum count shown in red.
	/// </summary>
	public const string TXT_SummonInvoled_Effect		  = "参加人数：[FFEEAC]{0}[-]\n{1}\n[FF0000]最低召唤人数：{2}[-]";
	public const string TXT_SummonView_FightingPower	  = "推荐出战战斗力：[FFEEAC]{0}[-]";
	public const string TXT_BossIsDead					  = "[FF0000]今日挑战已结束[-]";
	/// <summary>
	/// Nested colour tags: a green span holds a yellow {0}. The first [-] comes right after {0},
	/// and the second ends the line.
	/// </summary>
	public const string TXT_SummoningBoss				  = "[00FF00]正在进行[FFFF00]{0}[-]魔神挑战[-]";
	#endregion//GSX

	#region Dictioinary 错误码表
	//区域开发系统
	public const string ERR_NET_REGION_REGION_UNLOCK = "用户已解锁";
	public const string ERR_NET_REGION_NO_REGION 	= "区域不存在";
	public const string ERR_NET_REGION_NO_LINK_REGION 	= "没有邻接区域开发";
	public const string ERR_NET_REGION_MASTER_LEVEL = "领主等级不够";
	public const string ERR_NET_REGION_GLOD_LACK 	= "金币不足";
	public const string ERR_NET_REGION_DIAMOD_LACK  = "钻石不足";
	//任务系统
	public const string ERR_NET_TASK_BAG_FULL	= "背包空间不足\n请先整理背包后再领取奖励哦!亲";
	public const string ERR_NET_TASK_DIAMOD_LACK = "钻石不足";
	public const string ERR_NET_TASK_UNCOMPLETED = "任务未完成";
	
	//世界系统
	public const string ERR_NET_IN_EVENT		= "目前正在执行事件";
	public const string ERR_NET_IN_PRODUCT 		= "目前正在生产";
	public const string ERR_NET_IN_NEED_WAIT 	= "还不能收获，需要等待";
	public const string ERR_NET_NO_WORKER 		= "工人不足";
	public const string ERR_NET_ERR_PRODUCT_TYPE = "生产类型错误（可能是生产类型没有开启）";
	public const string ERR_NET_NO_STAMINA		= "体力值不足";
	/// <summary>
	/// The four trailing spaces are part of the stored value.
	/// </summary>
	public const string ERR_NET_BUILDING_UPGRADE = "建筑升级    ";
	public const string ERR_NET_BUINGING_EVENT	= "建筑事件中";
	/// <summary>
	/// dictClanErrorTxt reuses this text for FT_NO_BAG_ROOM.
	/// </summary>
	public const string ERR_NET_BAG_NO_SPACE	= "背包空间不足";
	public const string ERR_NET_NO_DIAMOD		= "钻石不足";
	public const string ERR_NET_NO_GOLD			= "金币不足";
	
	
	/// <summary>
	/// The minimum of 2 characters is written into the text, not passed as a placeholder.
	/// </summary>
	public const string ERR_LOCAL_NAME_SHORT	= "名字不能少于2个字符";
	public const string ERR_LOCAL_NAME_ERR		= "名字中含有非法字符";
	#endregion

	//冷却类型 (CMD_G_CooldownData.iType)
	public enum LeaveTime
	{
		/// <summary>
		/// The only member. Its value is set to 3 rather than the default 0, so it matches the
		/// cooldown type number the header comment refers to.
		/// </summary>
		LEAVE_FIGHT_TEAM = 3,										//退出战队后不能加入战队
	}

	//召唤信息的提示 (战队BOSS召唤法阵没有BOSS时)
	public enum StringIndex
	{
		/// <summary>
		/// Takes its number from the fight-team failure code. Casting CLAN_RELIC back to
		/// ENUM_FightTeamFail gives FT_SUMMON_NO_BOSS, which dictClanErrorTxt maps to its no-boss
		/// text.
		/// </summary>
		CLAN_RELIC = (int)ENUM_FightTeamFail.FT_SUMMON_NO_BOSS,
	}
}
