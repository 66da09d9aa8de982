/*
 * Lists the purchasable charge entries and routes a chosen purchase to a payment path. Start loads
 * the entry prefab asynchronously and builds the list from ScriptInfo once it arrives.
 * CallPayEntry picks the SDK, an SMS payment, or a selection dialog parented under this window's
 * extra panel.
 */
using UnityEngine;
using System.IO;


public class ChargeWnd : MasterWnd {
	public UIPanel pnClip;
	public UILabel lbDiamond;
	private UIPanel pnDlg;
	
	// Use this for initialization
	void Start () {
		Init ();
		PrepareList ();

		// This extra panel parents the payment selection dialog that CallPayEntry opens.
		this.pnDlg = NGUITools.AddChild<UIPanel> (this.gameObject);
		this.pnDlg.cachedTransform.localPosition = new Vector3 (0.0f, 0.0f, -10.0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void PrepareList () {
		AssetBundleLoader.LoadPrefab ("DynamicPrefabs/UIUnit/ChargeEntry", 
		  delegate(GameObject go) {
			InitList();
		});
	}

	void InitList () {
		// The id buffer has 100 slots, and GetChargeList returns how many of them hold ids.
		int[] iIDList = new int[100];
		int iNumItem = ScriptInfo.GetChargeList(ref iIDList);
		Debug.Log ("GetChargeList: " + iNumItem);
		for (int i = 0; i < iNumItem; ++i) {
			var data = new G_ChargeData();
			ScriptInfo.G_GetChargeData(iIDList[i], ref data);
			GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/ChargeEntry", pnClip.gameObject);
			ChargeEntry entry = go.GetComponent<ChargeEntry>();
			entry.Init(data);
			// Entries stack downward 80 units apart, so entry 0 sits at y 0 and entry 2 at y -160.
			entry.transform.localPosition = new Vector3(0.0f, -i * 80.0f, 0.0f);
		}

		lbDiamond.text = TownMain.MasterInfo.iDiamond.ToString ();
	} 

	public override void UpdateDisplay (object obj) {
		lbDiamond.text = TownMain.MasterInfo.iDiamond.ToString ();
	}
	
	public static void SendOrderInfo(string orderInfo) {
	}
	
	public static void Create() {
		MasterWnd.CreateNew("WndCharge", null);
	}

	public static void CallPayEntry(int iPID, string orderNo, string exData = "") {
		var data = new G_ChargeData ();
		// Only a return of 1 counts as a found charge id; anything else shows the configuration
		// error.
		if (ScriptInfo.G_GetChargeData (iPID, ref data) == 1) {
			if (SdkControl.IsValid () == false) {
				if (VersionDefine.m_SDKApp != ENUM_SDKAPP.MM) {
					// The open window must be a ChargeWnd here, because its pnDlg parents the
					// dialog.
					DlgPaySelection.Create ((MasterWnd.Wnd as ChargeWnd).pnDlg.gameObject, data.iRMB, orderNo);
				} else {
					DlgPaySelection.DoSMSPay (data.iRMB, orderNo);
				}
			} else {
				SdkControl.Pay (iPID, orderNo, exData);
			}
		} else {
			Debug.LogError("充值配置文件错误!");
			MessageBox.Show (MessageBox.MB.ERR, "配置文件错误!");
		}
	}
}
