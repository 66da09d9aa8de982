/// <summary>
/// 一条聊天记录
/// </summary>
public class WholeChat
{
	public ChatChannelType type;		// 频道
	public string chatTxt;				// 显示的文本
	public string userName;				// 发言者
	public uint userID;
	public string aimName;				// 私聊对象
	public uint aimID;
}
