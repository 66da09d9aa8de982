using UnityEngine;

/// <summary>
/// 聊天窗口 (WndChat): 按频道显示聊天记录, 选择发言频道并发言
/// </summary>
public class MasterChat : MasterWnd2
{
	public static ChatChannelType channelType = ChatChannelType.ALL;		// 显示的频道
	public static ChatShortCutType shortCutType = ChatShortCutType.WORLD;	// 发言的频道
	public static string privateName = string.Empty;						// 私聊对象

	static MasterChat mInstance = null;

	/// 聊天窗口是否打开
	public static bool IsExit
	{
		get { return mInstance != null; }
	}

	public static UITextListEx textList
	{
		get { return mInstance != null ? mInstance.mTextList : null; }
	}

	public UITextListEx mTextList;
	public ChatInput mInput;
	public UIInput inPrivateName;
	public UILabel lbShortCut;
	public GameObject btnSend;

	public GameObject btnAll;
	public GameObject btnWorld;
	public GameObject btnTeam;
	public GameObject btnPrivate;
	public GameObject btnSystem;

	public GameObject btnShortWorld;
	public GameObject btnShortTeam;
	public GameObject btnShortPrivate;

	public ChatRemind remindTeam;
	public ChatRemind remindPrivate;

	void Awake()
	{
		mInstance = this;
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnSend, gameObject, "OnButtonSend", UIButtonMessage.Trigger.OnClick, true);

		GlobalMethod.RegistObjectMessage(btnAll, gameObject, "OnButtonChannel", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnWorld, gameObject, "OnButtonChannel", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnTeam, gameObject, "OnButtonChannel", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnPrivate, gameObject, "OnButtonChannel", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnSystem, gameObject, "OnButtonChannel", UIButtonMessage.Trigger.OnClick, true);

		GlobalMethod.RegistObjectMessage(btnShortWorld, gameObject, "OnButtonShortCut", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnShortTeam, gameObject, "OnButtonShortCut", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnShortPrivate, gameObject, "OnButtonShortCut", UIButtonMessage.Trigger.OnClick, true);

		remindTeam.type = ChatChannelType.TEAM;
		remindPrivate.type = ChatChannelType.PRIVATE;

		Refresh();
	}

	protected override void OnDestroy()
	{
		if (mInstance == this)
			mInstance = null;
		base.OnDestroy();
	}

	void Refresh()
	{
		inPrivateName.text = privateName;
		lbShortCut.text = shortCutType == ChatShortCutType.PRIVATE ? "私聊" : (shortCutType == ChatShortCutType.TEAM ? "战队" : "世界");

		ChatInput.SetChatTxtToTextList(mTextList, channelType);

		// 正在看的频道清除提醒
		if (channelType == ChatChannelType.ALL || channelType == ChatChannelType.TEAM)
			ChatRemind.UpdateRemindIcon(ChatChannelType.TEAM);
		if (channelType == ChatChannelType.ALL || channelType == ChatChannelType.PRIVATE)
			ChatRemind.UpdateRemindIcon(ChatChannelType.PRIVATE);
	}

	void OnButtonChannel(GameObject go)
	{
		if (go == btnWorld)
			channelType = ChatChannelType.WORLD;
		else if (go == btnTeam)
			channelType = ChatChannelType.TEAM;
		else if (go == btnPrivate)
			channelType = ChatChannelType.PRIVATE;
		else if (go == btnSystem)
			channelType = ChatChannelType.SYSTEM;
		else
			channelType = ChatChannelType.ALL;

		Refresh();
	}

	void OnButtonShortCut(GameObject go)
	{
		if (go == btnShortTeam)
		{
			if (ClanData.MyData == null)
			{
				Toast.Show("你还没有加入战队");
				return;
			}
			shortCutType = ChatShortCutType.TEAM;
		}
		else if (go == btnShortPrivate)
			shortCutType = ChatShortCutType.PRIVATE;
		else
			shortCutType = ChatShortCutType.WORLD;

		Refresh();
	}

	void OnButtonSend()
	{
		if (shortCutType == ChatShortCutType.PRIVATE)
		{
			privateName = inPrivateName.text.Trim();
			if (string.IsNullOrEmpty(privateName))
			{
				Toast.Show("请输入私聊对象");
				return;
			}
		}
		else if (shortCutType == ChatShortCutType.TEAM && ClanData.MyData == null)
		{
			Toast.Show("你还没有加入战队");
			return;
		}

		mInput.SubmitMessage();
	}

	/// 设置打开聊天窗口时的频道 (私聊时带对象名)
	public static void SetChatType(ChatChannelType type, string name = null)
	{
		channelType = type;
		switch (type)
		{
			case ChatChannelType.PRIVATE:
				shortCutType = ChatShortCutType.PRIVATE;
				break;
			case ChatChannelType.TEAM:
				shortCutType = ChatShortCutType.TEAM;
				break;
			case ChatChannelType.WORLD:
				shortCutType = ChatShortCutType.WORLD;
				break;
		}

		if (name != null)
			privateName = name;

		if (mInstance != null)
			mInstance.Refresh();
	}

	/// 聊天窗口已打开时, 改为与弹出菜单的玩家私聊
	public static void ChatPrivateChange()
	{
		SetChatType(ChatChannelType.PRIVATE, ChatInput.BytesToString(PopupButtons.mUserData.cF_NickName));
	}
}
