// PlayerData.MyData 中按消息存放的数据
public enum PlayerCmdType
{
	BUFF_INFO = PlayerData.BUFF,
}
