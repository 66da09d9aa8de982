/*
 * Shows floating messages one at a time. Show adds a ToastInfo to a static queue, and Dequeue
 * displays the head only while no toast is current. Display instantiates the prefab, and SetText
 * fills it and schedules its destruction. When the current toast is destroyed, OnDestroy clears
 * m_current and calls Dequeue, so queued messages chain until the queue is empty. The static
 * helpers at the end format common game messages with NGUI color tags and hand them to Show.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 飘字提示: 依次显示,每条停留 SHOW_TIME 秒;
/// 文字可由 MakeParam/JoinParam 拼成,"string" 段为文字,"icon" 段为图标(图集,图片,x,y)
/// </summary>
public class Toast : MonoBehaviour
{
	public const string PREFAB = "DynamicPrefabs/UIToast/Toast";
	const float SHOW_TIME = 2.0f;
	/// <summary>
	/// PARAM_SPLIT goes between segments and FIELD_SPLIT between a segment's type and its fields;
	/// any text containing either character is split by SetText as if it held segments.
	/// </summary>
	const char PARAM_SPLIT = '\u0001';
	const char FIELD_SPLIT = '\u0002';

	struct ToastInfo
	{
		public string strText;
		public GameObject goParent;
		public string strPrefab;
	}

	static Queue<ToastInfo> m_queue = new Queue<ToastInfo>();
	/// <summary>
	/// This is the toast on screen, or null. While it is non-null, Dequeue leaves the queue
	/// untouched.
	/// </summary>
	static Toast m_current = null;

	public UILabel lbText;

	static readonly Dictionary<CMD_GAME, string> dictSuccess = new Dictionary<CMD_GAME, string>()
	{
		{ CMD_GAME.SUB_G_FORGE_EQUIP_SUC, "洗炼成功" },
		{ CMD_GAME.SUB_G_EMBED_EQUIP_SUC, "镶嵌成功" },
		{ CMD_GAME.SUB_G_INHERIT_EQUIP_SUC, "传承成功" },
	};

	public static void Show(string strText, GameObject goParent = null, string strPrefab = PREFAB)
	{
		ToastInfo info;
		info.strText = strText;
		info.goParent = goParent;
		info.strPrefab = strPrefab;
		m_queue.Enqueue(info);
		Dequeue();
	}

	/// <summary>
	/// 不排队,立即显示
	/// </summary>
	public static void ShowForce(string strText, GameObject goParent = null, string strPrefab = PREFAB)
	{
		// m_current is cleared at once. The old toast's OnDestroy runs later, after Display has
		// set the new m_current, so it does not pull from the queue.
		if (m_current != null)
		{
			Destroy(m_current.gameObject);
			m_current = null;
		}
		ToastInfo info;
		info.strText = strText;
		info.goParent = goParent;
		info.strPrefab = strPrefab;
		Display(info);
	}

	/// <summary>
	/// 当前没有显示时,显示排队中的下一条
	/// </summary>
	public static void Dequeue()
	{
		if (m_current == null && m_queue.Count > 0)
		{
			Display(m_queue.Dequeue());
		}
	}

	public static void ClearQueue()
	{
		m_queue.Clear();
	}

	static void Display(ToastInfo info)
	{
		GameObject prefab = Resources.Load(info.strPrefab) as GameObject;
		// Without a parent the prefab goes to the scene root. The prefab needs a Toast component,
		// because m_current is taken from it.
		GameObject go = info.goParent != null ? NGUITools.AddChild(info.goParent, prefab) : (GameObject)Instantiate(prefab);
		m_current = go.GetComponent<Toast>();
		m_current.SetText(info.strText);
	}

	void SetText(string strText)
	{
		StringBuilder sb = new StringBuilder();
		foreach (string strParam in strText.Split(PARAM_SPLIT))
		{
			string[] fields = strParam.Split(FIELD_SPLIT);
			// An icon segment needs exactly five fields: type, atlas, sprite name, x and y.
			// Anything else appends only its last field. For example, a plain string with no
			// separators is one field and is appended whole, and a "string" segment made from one
			// arg appends that arg.
			if (fields.Length == 5 && fields[0] == "icon")
			{
				UISprite sp = NGUITools.AddSprite(gameObject, null, fields[2]);
				AssetBundleLoader.LoadAtlas(fields[1], sp);
				sp.cachedTransform.localPosition = new Vector3(float.Parse(fields[3]), float.Parse(fields[4]), 0);
			}
			else
			{
				sb.Append(fields[fields.Length - 1]);
			}
		}
		lbText.text = sb.ToString();
		// OnTimeOut destroys the object, which triggers OnDestroy and the next queued toast.
		Invoke("OnTimeOut", SHOW_TIME);
	}

	void OnTimeOut()
	{
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		// Only the current toast advances the queue, so a toast replaced by ShowForce does not.
		if (m_current == this)
		{
			m_current = null;
			Dequeue();
		}
	}

	#region 拼接文字
	public static string MakeParam(string strType, string[] args)
	{
		return strType + FIELD_SPLIT + string.Join(FIELD_SPLIT.ToString(), args);
	}

	public static string JoinParam(List<string> listParam)
	{
		return string.Join(PARAM_SPLIT.ToString(), listParam.ToArray());
	}
	#endregion

	#region 常用提示
	public static void Error<T>(Dictionary<T, string> dictError, T code)
	{
		string strText;
		if (!dictError.TryGetValue(code, out strText))
		{
			// Unknown codes still show, with the code's ToString in the text.
			strText = "未知错误(" + code + ")";
		}
		Show(strText);
	}

	public static void Success(CMD_GAME sub)
	{
		string strText;
		if (!dictSuccess.TryGetValue(sub, out strText))
		{
			strText = "操作成功";
		}
		// These are NGUI color tags: the text is green and [-] restores the previous color.
		Show("[00FF00]" + strText + "[-]");
	}

	public static void EnchantFail()
	{
		Show("[FF0000]附魔失败[-]");
	}

	/// <summary>
	/// 资源变化: 显示增加的部分
	/// </summary>
	public static void Rewarded(ref CMD_G_MasterData oldData, ref CMD_G_MasterData newData)
	{
		List<string> listParam = new List<string>();
		AddGain(listParam, ScriptDefine.ResType.RES_GOLD, newData.iGold - oldData.iGold);
		AddGain(listParam, ScriptDefine.ResType.RES_DIAMOND, newData.iDiamond - oldData.iDiamond);
		AddGain(listParam, ScriptDefine.ResType.RES_FOOD, newData.iFood - oldData.iFood);
		AddGain(listParam, ScriptDefine.ResType.RES_ENERGY, newData.iStamina - oldData.iStamina);
		AddGain(listParam, ScriptDefine.ResType.RES_POWER, newData.iPotential - oldData.iPotential);
		AddGain(listParam, ScriptDefine.ResType.RES_GRADE, newData.iGradeXp - oldData.iGradeXp);
		AddGain(listParam, ScriptDefine.ResType.RES_CORPSADD, newData.iRankXp - oldData.iRankXp);
		// Decreases are skipped by AddGain, so there is no toast unless some resource went up.
		if (listParam.Count > 0)
		{
			Show(JoinParam(listParam));
		}
	}

	static void AddGain(List<string> listParam, ScriptDefine.ResType type, int iGain)
	{
		if (iGain > 0)
		{
			listParam.Add(MakeParam("string", new string[] { GWord.dictResType[(int)type] + "[00FF00]+" + iGain + "[-] " }));
		}
	}

	public static void Rewarded(int iItemID, int iNum)
	{
		Show("获得 " + Item.ColorName(iItemID) + " x" + iNum);
	}

	public static void MasterUpgrade(int iGrade)
	{
		// This opens a window rather than a toast.
		MasterUpgradeWnd.Create(iGrade);
	}

	public static void RankUpgrade(int iRank)
	{
		G_RankStatus rank = new G_RankStatus();
		ScriptInfo.GetRankStatus(iRank, ref rank);
		Show("称号提升为 [FFEEAC]" + Converter.Bytes2String(rank.strName) + "[-]");
	}

	public static void BuildingUpgrade(string strBuildingName, int iGrade)
	{
		Show(strBuildingName + " 升到 [00FF00]" + iGrade + "[-] 级");
	}

	public static void DailyUpgrade(int iLevel)
	{
		Show("活跃度达到 [00FF00]" + iLevel + "[-] 级");
	}

	public static void TaskFinish(string strTaskName)
	{
		Show("任务完成: " + strTaskName);
	}

	public static void FuncUnlock(UIButton btn)
	{
		UILabel lb = btn != null ? btn.GetComponentInChildren<UILabel>() : null;
		// Falls back to "!" when there is no button or it has no child label.
		Show("新功能开启" + (lb != null ? ": " + lb.text : "!"));
	}
	#endregion
}
