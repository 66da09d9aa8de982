/*
 * Base for clan dialogs: Open removes an existing dialog under the parent and adds a prefab from
 * PATH, and Start wires the close button and then calls UpdateDisplay, which subclasses override
 * and can call again after data changes. AddRow builds text rows whose buttons send their own name
 * as the message to the dialog, RowKey reads the row key back from a pressed button, and ToBytes
 * packs text for fixed-size network fields.
 */
using UnityEngine;

/// <summary>
/// 战队窗口中的对话框 (放在窗口的 pnDialog 下, 同时只开一个)
/// </summary>
public class BaseDlg : MonoBehaviour
{
	public const string PATH = "DynamicPrefabs/Clan/";
	protected const float ROW_HEIGHT = 50;
	protected const float BUTTON_X = 220;
	protected const float BUTTON_W = 90;

	public GameObject btnClose;

	protected virtual void Start()
	{
		if (btnClose)
			GlobalMethod.RegistObjectMessage(btnClose, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick, true);

		UpdateDisplay();
	}

	/// 数据变化后刷新
	public virtual void UpdateDisplay()
	{
	}

	protected virtual void OnClose()
	{
		Destroy(gameObject);
	}

	protected static void Open(GameObject parent, string strPrefab, AssetBundleLoader.DelegateAdded onAdded = null)
	{
		BaseDlg old = parent.GetComponentInChildren<BaseDlg>();
		if (old)
			Destroy(old.gameObject);

		AssetBundleLoader.AddChild(parent, PATH + strPrefab, null, onAdded);
	}

	/// 字符串转网络数据的定长文本 (UTF-8, 补0)
	public static byte[] ToBytes(string str, int len)
	{
		byte[] ret = new byte[len];
		if (!string.IsNullOrEmpty(str))
		{
			byte[] src = System.Text.Encoding.UTF8.GetBytes(str);
			// At most len - 1 bytes are copied so the last byte stays 0; "abc" with len 4 gives
			// three bytes and a trailing 0.
			System.Array.Copy(src, ret, Mathf.Min(src.Length, len - 1));
		}
		return ret;
	}

	/// 列表行: 名字为 key 的子对象, 一个文本 lbText, 每个按钮名即回调函数名 (回调参数为按钮)
	protected GameObject AddRow(GameObject parent, int index, long key, string text, string[] funcs, string[] names)
	{
		GameObject row = NGUITools.AddChild(parent);
		row.name = key.ToString();
		// Rows stack downward by ROW_HEIGHT, so index 2 sits at y = -100.
		row.transform.localPosition = new Vector3(0, -index * ROW_HEIGHT, 0);

		UILabel lb = NGUITools.AddWidget<UILabel>(row);
		lb.name = "lbText";
		lb.text = text;

		for (int i = 0; i < funcs.Length; ++i)
		{
			GameObject btn = NGUITools.AddChild(row);
			btn.name = funcs[i];
			// Buttons line up from BUTTON_X in BUTTON_W steps, so the second (i = 1) is at x =
			// 310; names must hold at least as many entries as funcs.
			btn.transform.localPosition = new Vector3(BUTTON_X + BUTTON_W * i, 0, 0);
			NGUITools.AddWidget<UILabel>(btn).text = names[i];
			NGUITools.AddWidgetCollider(btn);
			GlobalMethod.RegistObjectMessage(btn, gameObject, funcs[i], UIButtonMessage.Trigger.OnClick, true);
		}
		return row;
	}

	/// 行按钮所在行的 key
	protected static long RowKey(GameObject btn)
	{
		long key = 0;
		// The button's parent is the row that AddRow named with the key; if the name does not
		// parse, TryParse leaves 0.
		long.TryParse(btn.transform.parent.name, out key);
		return key;
	}

	protected ClanData CurrentClan
	{
		get { return ClanData.MyData; }
	}
}
