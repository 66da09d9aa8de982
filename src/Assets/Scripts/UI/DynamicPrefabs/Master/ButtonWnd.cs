using UnityEngine;

/// <summary>
/// 窗口中的分页按钮: 打开 strWnd 窗口; 功能未开放 (领主等级不足) 时提示
/// </summary>
public class ButtonWnd : MonoBehaviour
{
	public string strWnd;		// 窗口的预设名
	public int needGrade;		// 开放所需等级
	public int needTask;		// 开放所需主线任务

	public UILabel lbTip;

	public string Tip
	{
		get { return lbTip != null ? lbTip.text : string.Empty; }
		set
		{
			if (lbTip == null)
			{
				lbTip = NGUITools.AddWidget<UILabel>(gameObject);
			}
			lbTip.text = value;
			lbTip.gameObject.SetActive(!string.IsNullOrEmpty(value) && value.Trim().Length > 0);
		}
	}

	void OnClick()
	{
		if (TownMain.MasterInfo.iGrade < needGrade)
		{
			Toast.Show("领主等级达到" + needGrade + "级后开放");
			return;
		}

		if (strWnd == "BattleStatus")
		{
			BattleStatus.Show();		// 详细: 属性的来源 (不是领主窗口, 盖在当前窗口上)
		}
		else if (!string.IsNullOrEmpty(strWnd))
		{
			MasterWnd.CreateNew(strWnd);
		}
	}
}
