/*
 * Drives the patch and update screen. Other code posts the next status, progress, detail text and
 * a message name through the public next* fields, and Update applies and clears them once per
 * frame. SetStatus turns each status into box and button visibility, progress changes and a label
 * taken from one of two text tables, chosen by the update-method setting. Button presses and some
 * statuses send messages to the GameLauncher object. PatchUtil reads checksum lists and finds
 * which entries differ between two of them.
 */
using UnityEngine;
using System;
using System.Net.Sockets;

public class PatchUI : MonoBehaviour {
	/// <summary>
	/// The numeric value of errno is appended to the UPDATE_FAIL text; for example, DownloadFail
	/// shows "(6)".
	/// </summary>
	public enum ERRNO {
		NOError					= 0,
		EmptyUri				= 1,
		VBytesNotExists			= 2,
		ParseVBytesError		= 3,
		ConnectTimeOut			= 4,
		RequestTimeOut			= 5,
		DownloadFail			= 6,
		DownloadPatchesFail		= 7,
		MD5SumPatchFail			= 8,
		MD5SumApkFail			= 9
	}

    /// <summary>
    /// The setting is cached after the first non-empty read. An empty setting is read again on
    /// every access.
    /// </summary>
    public string UpdateMethod{
        get {
            if (string.IsNullOrEmpty (updateMethod)) {
                updateMethod = ResData.getString ("settings.updateMethod", string.Empty);
            }
            return updateMethod;
        }
    }

    /// <summary>
    /// A new table is built on each access. "sdk" selects the first set of texts and any other
    /// value selects the default set. Every status that SetStatus looks up has an entry in both
    /// sets.
    /// </summary>
    private System.Collections.Generic.Dictionary<PatchChecker.UIStatus, string> dictStatusString {
        get {
            if (UpdateMethod == "sdk") {
                System.Collections.Generic.Dictionary<PatchChecker.UIStatus, string> dictStatusString =
            new System.Collections.Generic.Dictionary<PatchChecker.UIStatus, string>();
                dictStatusString.Add(PatchChecker.UIStatus.BEYOND_DATE, "This version is higher then the latest...Launching");
                dictStatusString.Add(PatchChecker.UIStatus.UP_TO_DATE, "正在启动游戏");
                dictStatusString.Add(PatchChecker.UIStatus.VERIFYING, "正在检测资源包数据...");
                dictStatusString.Add(PatchChecker.UIStatus.VERIFY_FAIL, "检测资源失败!");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_IDLE, "检测资源完成，空闲状态");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_CONNECTING, "正在连接...");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_CHECKING, "正在检查资源...");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_INTRO, "正在检查资源...");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_ASK_RES, "推荐使用WLAN下载，检测到您当前WLAN还未打开或连接，是否继续下载？");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_RES, "正在下载最新资源...");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_ASK_APP, "推荐使用WLAN下载，检测到您当前WLAN还未打开或连接，是否继续下载？");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_APP, "正在下载最新资源...");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_ASK_STORAGE, "您的手机剩余储存空间不足，请清理出足够的内存空间后再安装！");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_DECOMPRESS, "正在解压资源...\n（不产生任何流量！）");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_APP_FINISH, "安装包下载完成！");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_MD5, "正在检验补丁文件...");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_CHECKERR, "检查资源更新失败，请确认网络状况后重试!");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_FILE_ERR, "下载错误，请确认网络状况后重试!");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_DEC_ERR, "解压资源错误!");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_FAIL, "更新失败，请确认网络状况后重试!");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_DEMAND, "不是最新版本，请更新!");
                return dictStatusString;
            } else {  // Default
                System.Collections.Generic.Dictionary<PatchChecker.UIStatus, string> dictStatusString =
            new System.Collections.Generic.Dictionary<PatchChecker.UIStatus, string>();
                dictStatusString.Add(PatchChecker.UIStatus.BEYOND_DATE, "This version is higher then the latest...Launching");
                dictStatusString.Add(PatchChecker.UIStatus.UP_TO_DATE, "客户端已经是最新版本，正在启动游戏");
                dictStatusString.Add(PatchChecker.UIStatus.VERIFYING, "正在检测资源包数据...");
                dictStatusString.Add(PatchChecker.UIStatus.VERIFY_FAIL, "检测资源失败!");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_IDLE, "检测资源完成，空闲状态");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_CONNECTING, "正在连接...");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_CHECKING, "正在检查更新内容...");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_INTRO, "正在检查更新内容...");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_ASK_RES, "推荐使用WLAN下载，检测到您当前WLAN还未打开或连接，是否继续下载？");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_RES, "正在下载最新资源...");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_ASK_APP, "推荐使用WLAN下载，检测到您当前WLAN还未打开或连接，是否继续下载？");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_APP, "正在下载安装包...");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_ASK_STORAGE, "您的手机剩余储存空间不足，请清理出足够的内存空间后再安装！");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_DECOMPRESS, "正在解压资源...\n（不产生任何流量！）");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_APP_FINISH, "安装包下载完成！");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_MD5, "正在检验补丁文件...");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_CHECKERR, "检查更新失败，请确认网络状况后重试!");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_FILE_ERR, "下载错误，请确认网络状况后重试!");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_DEC_ERR, "解压资源错误!");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_FAIL, "更新失败，请确认网络状况后重试!");
                dictStatusString.Add(PatchChecker.UIStatus.UPDATE_DEMAND, "不是最新版本，请更新!");
                return dictStatusString;
            }
        }
    }

    string updateMethod;
       public UnityEngine.GameObject goBox;
       public UISprite spSplash;
       public UISprite spBack;
       public UISlider sliderUpdate;
       public UIImageButton btnLeft;
       public UIImageButton btnRight;
       public UIImageButton btnOK;
       public UILabel lbStatus;
       public UILabel lbProgress;
       public UILabel lbVersion;
       public UILabel lbDetail;
       
       /// <summary>
       /// Shown in parentheses after the UPDATE_FAIL text.
       /// </summary>
       public ERRNO errno = ERRNO.NOError;
       /// <summary>
       /// When true, the ask-before-download statuses skip the prompt even without Wi-Fi.
       /// </summary>
       public bool  wifiConfirm = false;
       /// <summary>
       /// A value of 0 means "nothing pending", so a progress of exactly 0 cannot be posted through
       /// this field.
       /// </summary>
       [HideInInspector]
       public float nextProgress = 0.0f;
       /// <summary>
       /// NONE means "nothing pending". Update applies any other value once, together with
       /// nextStatusWord.
       /// </summary>
       [HideInInspector]
       public PatchChecker.UIStatus nextStatus = PatchChecker.UIStatus.NONE;
       [HideInInspector]
       public string nextStatusWord = System.String.Empty;
       /// <summary>
       /// Null means "nothing pending". The initial empty string is therefore applied on the first
       /// frame.
       /// </summary>
       [HideInInspector]
       public string nextDetail = System.String.Empty;
       /// <summary>
       /// Name of a message to send to the launcher object on the next frame; null or empty means
       /// none.
       /// </summary>
       [HideInInspector]
       public string nextMethond = System.String.Empty;
       /// <summary>
       /// The root object named GameLauncher, which receives the button messages and launch calls.
       /// </summary>
       private GameObject eventReciever;
       /// <summary>
       /// A value below 1 makes Update creep the bar forward by sliderStep each frame. Setting it
       /// to 1 stops the creep.
       /// </summary>
       private float sliderVal = 1.0f;
       /// <summary>
       /// Stays 0 until UPDATE_CONNECTING sets 0.001, so no creep happens before that status.
       /// </summary>
       private float sliderStep = 0;
       // Use this for initialization
       void Start () {
    // Must run before the first Update, which sends messages to this object.
    eventReciever = GameObject.Find("/GameLauncher");     					  
	// Each button forwards its press to the launcher as the named message.
	GlobalMethod.RegistObjectMessage(this.btnLeft.gameObject, this.eventReciever, "OnButtonConfirm");
       	GlobalMethod.RegistObjectMessage(this.btnRight.gameObject, this.eventReciever, "OnButtonCancel");
			GlobalMethod.RegistObjectMessage(this.btnOK.gameObject, this.eventReciever, "OnButtonOK");
       	this.lbVersion.text = System.String.Empty;
       	this.lbDetail.text = System.String.Empty;
       	this.lbStatus.text = System.String.Empty;
       	
       	// The dialog box starts hidden and the bar shows 0.00%.
       	this.goBox.SetActive(false);
       	this.SetProgress(0.0f);
       }
	
	// Update is called once per frame
	void Update () {
		// Applies pending values on the main loop and clears each one so it is applied only once.
		if (this.nextStatus != PatchChecker.UIStatus.NONE) {
			this.SetStatus(this.nextStatus, this.nextStatusWord);
			this.nextStatus = PatchChecker.UIStatus.NONE;
			this.nextStatusWord = System.String.Empty;
		}
		
		// Posted progress overrides the creep for this frame only; the creep below can move the
		// bar again in the same Update.
		if (this.nextProgress != 0.0f) {
			this.SetProgress(this.nextProgress);
			this.nextProgress = 0.0f;
		}

		if (this.nextDetail != null) {
			this.SetDetail(this.nextDetail);
			this.nextDetail = null;
		}
		
		// The name is cleared after sending, so each posted message is sent once.
		if (!System.String.IsNullOrEmpty(this.nextMethond)) {
			this.eventReciever.SendMessage(this.nextMethond);
			this.nextMethond = null;
		}

		// At 0.001 per frame starting from 0, the bar reaches the 0.99 cap after about 990 frames
		// and never shows 100% on its own.
		if (this.sliderVal < 1.0f) {
			this.sliderVal += sliderStep;
			if (sliderVal > 0.99f) {
				sliderVal = 0.99f;
			}
			this.SetProgress(sliderVal);
		}
	}
	
	/// <summary>
	/// Must call SetProgress before hiding, because SetProgress reactivates the slider.
	/// </summary>
	void HideProgress () {
		this.SetProgress(0.0f);
		this.sliderUpdate.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Values above 1 are clamped to 1; negative values are not clamped. The label shows two
	/// decimals, so 0.25 displays as "25.00%".
	/// </summary>
	public void SetProgress(float f) {
		if (f > 1) {
			f = 1.0f;
		}

		this.sliderUpdate.gameObject.SetActive(true);
		this.sliderUpdate.sliderValue = f;
		this.lbProgress.text = (f * 100.0f).ToString("0.00") + "%";
	}
	
	/// <summary>
	/// Adds to the slider's current value, so 0.5 plus 0.7 clamps to 1.
	/// </summary>
	public void AddProgress (float f) {
		this.SetProgress(this.sliderUpdate.sliderValue + f);
	}
	
	public void FinishProgress () {
		this.SetProgress(1.0f);
	}

	public void SetDetail(string str) {
		this.lbDetail.text = str;
	}
	
	/// <summary>
	/// The upper bits hold the main number and the low 16 bits hold the fix number, padded to three
	/// digits. For example, 65548 gives lMain 1 and lFix 12, which displays "v1.012".
	/// </summary>
	public void SetVersion (long iVersion) {
		long lMain = iVersion >> 16;
		long lFix = iVersion & 0xffff;
		this.lbVersion.text = System.String.Format("v{0}.{1:000}", lMain, lFix);
	}


	/// <summary>
	/// exWord, when non-empty, replaces the table text. Statuses without a case below return early
	/// and leave the label unchanged.
	/// </summary>
	public void SetStatus(PatchChecker.UIStatus status, string exWord = "") {
		string extra = String.Empty;
		// Resetting sliderVal to 1 stops any creep from the previous status unless a case below
		// sets it lower.
		this.sliderVal = 1.0f;

		// First guess at box visibility by the status's position in the enum; the individual cases
		// below then override it.
		goBox.SetActive (status >= PatchChecker.UIStatus.UPDATE_ASK_RES);
		switch (status) {
			case PatchChecker.UIStatus.UPDATE_RES:
			case PatchChecker.UIStatus.UPDATE_APP:
			case PatchChecker.UIStatus.UPDATE_DECOMPRESS:
				this.goBox.SetActive(false);
				break;
			case PatchChecker.UIStatus.UPDATE_MD5:
				this.goBox.SetActive(false);
				break;
			case PatchChecker.UIStatus.UPDATE_CONNECTING:
				this.goBox.SetActive(false);
				// Assigns and shows 0 at once, and the 0.001 step makes the bar start creeping.
				this.SetProgress (this.sliderVal = 0.0f);
				this.sliderStep = 0.001f;
				break;
			case PatchChecker.UIStatus.UPDATE_CHECKING:
				this.goBox.SetActive(false);
                    // Jumps the bar to 25%; the creep continues from there only if sliderStep was
                    // set earlier.
                    this.SetProgress (this.sliderVal = 0.25f);
				break;
			case PatchChecker.UIStatus.UPDATE_INTRO:
				// Fills the bar and stops the creep.
				this.SetProgress (this.sliderVal = 1.0f);
				break;
			// Only the OK button is left visible, so OnButtonOK is the only way forward.
			case PatchChecker.UIStatus.UPDATE_APP_FINISH:
				HideProgress ();
				this.goBox.SetActive(true);
				this.btnOK.gameObject.SetActive(true);
				this.btnLeft.gameObject.SetActive(false);
				this.btnRight.gameObject.SetActive(false);
				break;
			case PatchChecker.UIStatus.UPDATE_ASK_RES:
			case PatchChecker.UIStatus.UPDATE_ASK_APP:
				HideProgress ();
				// With Wi-Fi, or after an earlier confirmation, the status confirms itself on the
				// next frame through Update. It returns before the label is set, so the previous
				// text stays visible.
				if (GetPhoneInfo.IsWifiConnected () || this.wifiConfirm) {
					this.nextMethond = "OnButtonConfirm";
					return;
				} else {
					this.goBox.SetActive (true);
					this.btnOK.gameObject.SetActive (false);
					// Without Wi-Fi, the box asks the user, and the left button is relabelled as
					// the continue choice.
					this.btnLeft.GetComponentInChildren<UILabel> ().text = "继续";
				}
				break;
			case PatchChecker.UIStatus.UPDATE_FAIL:
                // Appends the error number, then shares the retry layout of the other failure
                // statuses.
                extra = "(" + (int)this.errno + ")";
                goto case PatchChecker.UIStatus.UPDATE_CHECKERR;
			case PatchChecker.UIStatus.UPDATE_CHECKERR:
			case PatchChecker.UIStatus.UPDATE_FILE_ERR:
			case PatchChecker.UIStatus.UPDATE_DEC_ERR:
				this.HideProgress ();
				this.goBox.SetActive (true);
				this.btnOK.gameObject.SetActive (false);
				// The left button becomes the retry choice, and OK is hidden.
				this.btnLeft.GetComponentInChildren<UILabel> ().text = "重试";
				break;
			// Only OK stays visible, relabelled as the quit choice.
			case PatchChecker.UIStatus.UPDATE_ASK_STORAGE :
				this.goBox.SetActive (true);
				this.btnOK.gameObject.SetActive (true);
				this.HideProgress ();
				this.btnLeft.gameObject.SetActive (false);
				this.btnRight.gameObject.SetActive (false);
				this.btnOK.GetComponentInChildren<UILabel> ().text="退出";
				break;
			// Both statuses hide the bar and start the game through the launcher's GameLauncher
			// component.
			case PatchChecker.UIStatus.BEYOND_DATE:
			case PatchChecker.UIStatus.UP_TO_DATE:
				this.HideProgress ();
				Debug.Log("=============================================================================");
        		this.eventReciever.GetComponent<GameLauncher>().Launch();
				break;
			case PatchChecker.UIStatus.UPDATE_DEMAND:
				this.goBox.SetActive(false);
				break;
			// Covers statuses such as NONE, VERIFYING, VERIFY_FAIL and UPDATE_IDLE, which change
			// nothing.
			default:
				return;
		}
        // Table text plus any error number, unless the caller passed its own text.
        if (String.IsNullOrEmpty(exWord)) {
            this.lbStatus.text = this.dictStatusString[status] + extra;
        }
        else {
            this.lbStatus.text = exWord;
        }
    }

	public void SetError(string str) {
    }
}

public static class PatchUtil {
	/// <summary>
	/// A missing file yields an empty dictionary. Each non-blank line is split on spaces into a key
	/// and a value; for example, "a.dat 1234" maps "a.dat" to "1234". A repeated key makes Add
	/// throw, and so does a line with a single token.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, string> getFullMD5(string md5File) {
		System.Collections.Generic.Dictionary<string, string> dictRes = 
			new System.Collections.Generic.Dictionary<string, string>();
		if (System.IO.File.Exists (md5File) == true) {
			var strMd5 = System.IO.File.ReadAllText(md5File);
			var lines = strMd5.Split (new char[]{'\r', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
			if (lines != null && lines.Length > 0) {
				foreach (var line in lines) {
					var info = line.Split (new char[]{' '}, System.StringSplitOptions.RemoveEmptyEntries);
					dictRes.Add (info[0], info[1]);
				}
			}
		}
		return dictRes;
	}

	/// <summary>
	/// Returns the new entries whose key is missing from the old list or whose value differs.
	/// Old-only keys are dropped.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, string> getDiffMD5(
		System.Collections.Generic.Dictionary<string, string> dictNew,
		System.Collections.Generic.Dictionary<string, string> dictOld) {
		System.Collections.Generic.Dictionary<string, string> dict;
		dict = new System.Collections.Generic.Dictionary<string, string> ();
		System.Collections.Generic.Dictionary<string, string>.Enumerator itNew = dictNew.GetEnumerator ();
		System.Collections.Generic.Dictionary<string, string>.Enumerator itOld = dictOld.GetEnumerator ();
		bool hasNew = itNew.MoveNext ();
		bool hasOld = itOld.MoveNext ();
		// Walks both enumerations together, like a merge of two key-ordered lists. Example: new
		// {a:1, b:2, d:4} against old {a:1, b:3, c:5} keeps b (its value changed). It then skips
		// old c, which sorts below d, and the tail loop adds d.
		while (hasNew && hasOld) {
			var cNew = itNew.Current;
			var cOld = itOld.Current;
			var intComp = cNew.Key.CompareTo (cOld.Key);
			if (intComp == 0) {
				if (cNew.Value != cOld.Value) {
					dict.Add (cNew.Key, cNew.Value);
				}
				hasNew = itNew.MoveNext ();
				hasOld = itOld.MoveNext ();
			} else if (intComp > 0) {
				hasOld = itOld.MoveNext ();
			} else {
				// The new key sorts before the current old key, so it is treated as absent from
				// old.
				dict.Add (cNew.Key, cNew.Value);
				hasNew = itNew.MoveNext ();
			}
		}
		// New keys left after old runs out are all treated as added.
		while (hasNew) {
			var cNew = itNew.Current;
			dict.Add (cNew.Key, cNew.Value);
			hasNew = itNew.MoveNext ();
		}
		return dict;
	}
}
