/*
 * A queued message box built on PopupWnd. Show packs the type, text and button targets into
 * MBParam and queues the prefab. When PopupWnd shows it, Init splits the text, sets the labels and
 * wires the buttons. Each button closes the box first, then sends the named message with its
 * parameter to its target; closing lets PopupWnd show the next queued popup.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// 消息框: 内容为 "标题\0正文\0确定按钮文字\0取消按钮文字",可只给正文;
/// 按下按钮时向对应的对象发送消息(带参数),然后关闭
/// </summary>
public class MessageBox : PopupWnd
{
	public enum MB
	{
		OK,									//提示,一个按钮
		ERR,								//出错,一个按钮
		CONFIRM,							//确认,确定/取消
		F_CONFIRM,							//确认,确定/取消,不能点外面关闭
	}

	class MBParam
	{
		public MB type;
		public string strContent;
		public GameObject goOK;
		public string strOKFunc;
		public object okParam;
		public GameObject goCancel;
		public string strCancelFunc;
		public object cancelParam;
	}

	const string PREFAB = "DynamicPrefabs/MessageBox";

	public UILabel lbTitle;
	public UILabel lbContent;
	public GameObject btnOK;
	public GameObject btnCancel;

	MBParam m_param;

	public string Title
	{
		get { return lbTitle.text; }
	}

	public static void Show(MB type, string strContent, GameObject goOK = null, string strOKFunc = null, object okParam = null,
		GameObject goCancel = null, string strCancelFunc = null, object cancelParam = null)
	{
		MBParam param = new MBParam();
		param.type = type;
		param.strContent = strContent;
		param.goOK = goOK;
		param.strOKFunc = strOKFunc;
		param.okParam = okParam;
		param.goCancel = goCancel;
		param.strCancelFunc = strCancelFunc;
		param.cancelParam = cancelParam;
		PopupWnd.Create(PREFAB, param);
	}

	/// <summary>
	/// 钻石不足,问是否去充值
	/// </summary>
	public static void ShosLackDiamond(int iGap)
	{
		// All four parts are given: title, body with the gap in red, OK label and cancel label. No
		// OK target is passed, so OK sends OpenCharge to the box itself, which opens ChargeWnd.
		Show(MB.CONFIRM, "钻石不足\0还差[FF0000]" + iGap + "[-]钻石,是否前往充值?\0充值\0取消", null, "OpenCharge");
	}

	/// <summary>
	/// 列出不足的资源、道具、建筑等级等
	/// </summary>
	public static void ShowLackPanel(ref LackRes[] reses)
	{
		StringBuilder sb = new StringBuilder();
		foreach (LackRes res in reses)
		{
			string strName;
			// Each lack type picks its name in a different way, and an unknown type reads as
			// talent. A resource ID missing from dictResType leaves strName null, so the line
			// starts with the shortfall text alone.
			switch ((GuideLack.ELackType)res.iType)
			{
				case GuideLack.ELackType.ELT_RES:
					GWord.dictResType.TryGetValue(res.iID, out strName);
					break;
				case GuideLack.ELackType.ELT_ITEM:
					strName = Item.ColorName(res.iID);
					break;
				case GuideLack.ELackType.ELT_BUILD:
					G_Building building = new G_Building();
					G_BuildingType buildingType = new G_BuildingType();
					ScriptInfo.GetBuildingData(res.iID, ref building);
					ScriptInfo.GetBuildingTypeData(building.iBT, ref buildingType);
					strName = Converter.Bytes2String(buildingType.strName) + "等级";
					break;
				case GuideLack.ELackType.ELT_GRADE:
					// ID 1 means lord grade, and any other ID means team grade.
					strName = res.iID == 1 ? "领主等级" : "战队等级";
					break;
				case GuideLack.ELackType.ELT_ARMY:
					G_Army army = new G_Army();
					ScriptInfo.GetArmyBase(res.iID, ref army);
					strName = Converter.Bytes2String(army.cArmyName) + "等级";
					break;
				default:
					strName = "天赋";
					break;
			}
			// Each line is the name, the shortfall in red, then a newline: a resource short by 200
			// gives its name followed by 还差[FF0000]200[-].
			sb.Append(strName).Append(" 还差[FF0000]").Append(res.iCount).Append("[-]\n");
		}
		// The trailing newline is trimmed so the body ends on the last item, and the title is
		// fixed.
		Show(MB.OK, "条件不足\0" + sb.ToString().TrimEnd('\n'));
	}

	protected override void Init(object param)
	{
		m_param = (MBParam)param;
		string[] parts = m_param.strContent.Split('\0');
		bool bTwo = m_param.type == MB.CONFIRM || m_param.type == MB.F_CONFIRM;

		// With one part, that part is the body and the title defaults to 错误 for ERR and 提示
		// otherwise. With two or more parts, the first is the title and the second the body, and a
		// third and fourth part override the OK and cancel labels.
		lbTitle.text = parts.Length > 1 ? parts[0] : (m_param.type == MB.ERR ? "错误" : "提示");
		lbContent.text = parts.Length > 1 ? parts[1] : parts[0];
		btnOK.GetComponentInChildren<UILabel>().text = parts.Length > 2 ? parts[2] : "确定";
		btnCancel.GetComponentInChildren<UILabel>().text = parts.Length > 3 ? parts[3] : "取消";
		// The cancel button shows only for the two confirm types.
		btnCancel.SetActive(bTwo);

		GlobalMethod.RegistObjectMessage(btnOK, gameObject, "OnButtonOK", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnCancel, gameObject, "OnButtonCancel", UIButtonMessage.Trigger.OnClick, true);
	}

	/// <summary>
	/// 确定: 向 goOK (没有时为消息框自己) 发送 strOKFunc
	/// </summary>
	void OnButtonOK()
	{
		// Destroy takes effect at the end of the frame, so the message below can still be sent to
		// this object after closing.
		OnClose();
		if (!string.IsNullOrEmpty(m_param.strOKFunc))
		{
			// OK falls back to the box itself when no target is given, which is how OpenCharge is
			// reached.
			GameObject go = m_param.goOK != null ? m_param.goOK : gameObject;
			go.SendMessage(m_param.strOKFunc, m_param.okParam, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OpenCharge()
	{
		ChargeWnd.Create();
	}

	void OnButtonCancel()
	{
		OnClose();
		// Unlike OK, cancel sends nothing without an explicit target.
		if (m_param.goCancel != null && !string.IsNullOrEmpty(m_param.strCancelFunc))
		{
			m_param.goCancel.SendMessage(m_param.strCancelFunc, m_param.cancelParam, SendMessageOptions.DontRequireReceiver);
		}
	}
}
