/*
 * Shows an eat's result. Create loads the dialog under PARENT. Init compares the level and
 * experience passed in with the current attribute data for KEY, adds a crit line and the result
 * text, then calls the power window's EnterEatMode(null) at once. OK only closes the dialog.
 */
using UnityEngine;

/// <summary>
/// 吞噬结果: 暴击, 等级和经验的变化
/// </summary>
public class DlgElmEatResult : MonoBehaviour
{
	const string PATH = "DynamicPrefabs/ElmWnd/DlgElmEatResult";

	public UILabel lbInfo;
	public GameObject btnOK;

	public static void Create(GameObject parent, long key, int iLevelBefore, int iExpBefore, int nCrit, ENUM_UseItemFail enRet)
	{
		AssetBundleLoader.AddChild(parent, PATH, null, delegate(GameObject go)
		{
			if (go)
			{
				go.GetComponent<DlgElmEatResult>().Init(key, iLevelBefore, iExpBefore, nCrit, enRet);
			}
		});
	}

	void Init(long key, int iLevelBefore, int iExpBefore, int nCrit, ENUM_UseItemFail enRet)
	{
		CMD_G_ElmAttr attr = PlayerData.MyData.GetData<CMD_G_ElmAttr>((int)MConst.PtrID.ElementData_L, key);

		string strRet;
		// A result code with no entry in the error table counts as success and shows the success
		// text.
		if (!GSTR.dictErrorInfo.TryGetValue(enRet, out strRet))
		{
			strRet = "吞噬成功！";
		}

		// The crit line appears only above x1: nCrit 2 shows x2, while 0 or 1 show nothing.
		string strCrit = nCrit > 1 ? string.Format("[FFC001]暴击 x{0}！[-]\n", nCrit) : string.Empty;
		lbInfo.text = string.Format("{0}\n{1}等级：{2} → [00FF00]{3}[-]\n经验：{4} → [00FF00]{5}[-]",
			strRet, strCrit, iLevelBefore, attr.iLevel, iExpBefore, attr.iExp);

		GlobalMethod.RegistObjectMessage(btnOK, gameObject, "OnButtonOK", UIButtonMessage.Trigger.OnClick, true);

		ElmWndPower wnd = MasterWnd.GetInstance<ElmWndPower>();
		if (wnd != null)
		{
			wnd.EnterEatMode(null);
		}
	}

	void OnButtonOK()
	{
		Destroy(gameObject);
	}
}
