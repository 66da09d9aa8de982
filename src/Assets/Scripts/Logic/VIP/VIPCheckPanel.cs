/*
 * Start loads the grade list and opens at the player's grade; the arrow buttons step through the
 * list and refresh the name and privilege text. The select button is shown only when not in
 * check-only mode, and it hands the shown grade to the open MyPopupList before closing the panel.
 */
using UnityEngine;

/// <summary>
/// 查看各 VIP 等级的特权; 不只查看时 (续费选择) 可选一个等级交给弹出的选择框
/// </summary>
public class VIPCheckPanel : MonoBehaviour
{
	public const string PATH = "DynamicPrefabs/VIP/VIPCheckPanel";

	public UILabel m_lbName;
	public UILabel m_lbPrivilege;
	public GameObject m_btLeft;
	public GameObject m_btRight;
	public GameObject m_btSelect;
	public GameObject m_btClose;

	bool m_bCheckOnly = true;
	int m_iIndex;
	G_VipGradeList m_gradeList;

	public static void Create(bool bCheckOnly)
	{
		AssetBundleLoader.AddChild(MasterWnd.goRoot, PATH, null, delegate(GameObject go) {
			// Set in the load callback; Start uses it to show or hide the select button.
			go.GetComponent<VIPCheckPanel>().m_bCheckOnly = bCheckOnly;
		});
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(m_btLeft, gameObject, "ClickLeft", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btRight, gameObject, "ClickRight", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btSelect, gameObject, "ClickSelect", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(m_btClose, gameObject, "ClickClose", UIButtonMessage.Trigger.OnClick, true);
		m_btSelect.SetActive(!m_bCheckOnly);

		m_gradeList = new G_VipGradeList();
		ScriptInfo.GetVipGradeList(ref m_gradeList);
		// IndexOf searches only the first iGradeNum entries; a grade not in the list gives -1,
		// which is clamped to the first entry.
		m_iIndex = Mathf.Max(0, System.Array.IndexOf(m_gradeList.iGradeList, VIPData.GetGrade(), 0, m_gradeList.iGradeNum));
		ShowGrade();
	}

	int Grade
	{
		// An empty list yields grade 0.
		get { return m_gradeList.iGradeNum > 0 ? m_gradeList.iGradeList[m_iIndex] : 0; }
	}

	void ShowGrade()
	{
		G_VipType vipType = new G_VipType();
		ScriptInfo.GetVipTypeInfo(Grade, ref vipType);
		m_lbName.text = Converter.Bytes2String(vipType.cName);
		m_lbPrivilege.text = VIPMain.GetVipPrivilegeDesc(Grade);
	}

	void ClickLeft()
	{
		if (m_iIndex > 0)
		{
			--m_iIndex;
			ShowGrade();
		}
	}

	void ClickRight()
	{
		if (m_iIndex < m_gradeList.iGradeNum - 1)
		{
			++m_iIndex;
			ShowGrade();
		}
	}

	void ClickSelect()
	{
		if (MyPopupList.Current != null)
			MyPopupList.Current.Select(Grade);
		ClickClose();
	}

	void ClickClose()
	{
		Destroy(gameObject);
	}
}
