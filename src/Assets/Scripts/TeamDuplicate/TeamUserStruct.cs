/// <summary>
/// 房间阵位上一个玩家的显示数据 (由 CMD_G_TeamDuplicateRoomInfo 取出)
/// </summary>
public struct TeamUserStruct
{
	public uint					dwUserID;			//玩家ID
	public byte[]				cUserName;			//昵称
	public int					iFightingPower;		//战斗力
	public int					iGrade;				//等级
	public int					iOccupation;		//职业
	public int					status;				//准备状态 (ENUM_TeamDuplicate)
	public bool					isRoomOnwer;		//是否房主
	public CMD_G_ItemData[]		EquipedElmData;		//装备的纹章
}
