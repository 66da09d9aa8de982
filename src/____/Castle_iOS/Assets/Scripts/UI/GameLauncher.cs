/*
 * Startup object that survives scene loads. It finds the PatchUI, builds a PatchChecker and starts
 * the first check one frame later. bChecking and patchUI.errno together decide whether the confirm
 * button downloads or runs the check again. Launch loads the login scene.
 */
using UnityEngine;
using System.Collections;

// 游戏启动: 显示补丁界面, 检查更新, 完成后进入登录场景
public class GameLauncher : MonoBehaviour {
	public const string LOGIN_SCENE = "Login";

	// 调试模式(充值1元)
	public static bool IsDebug = false;

	private PatchUI patchUI;
	private PatchChecker checker;
	private bool bChecking = false;

	void Awake () {
		DontDestroyOnLoad (gameObject);
	}

	IEnumerator Start () {
		patchUI = ((PatchUI)FindObjectOfType (typeof(PatchUI)));
		checker = new PatchChecker (patchUI, gameObject.AddComponent<UpdateReport> ());
		yield return null;	// 补丁界面先初始化
		// Packs MAIN_VER into the upper 16 bits: main 2 and sub 5 give 0x20005, which is 131077.
		patchUI.SetVersion ((VersionDefine.MAIN_VER << 16) | VersionDefine.SUB_VER);
		bChecking = true;
		checker.Check ();
	}

	// 左按钮: 继续下载, 或失败后重试
	void OnButtonConfirm () {
		// Downloads only after a check has run and there is no error; any other state clears the
		// error and checks again.
		if (patchUI.errno == PatchUI.ERRNO.NOError && bChecking) {
			bChecking = false;
			checker.Download ();
		} else {
			patchUI.errno = PatchUI.ERRNO.NOError;
			bChecking = true;
			checker.Check ();
		}
	}

	// 右按钮: 取消并退出
	void OnButtonCancel () {
		checker.Stop ();
		Application.Quit ();
	}

	// 确定按钮: 退出
	void OnButtonOK () {
		Application.Quit ();
	}

	public void Launch () {
		Application.LoadLevel (LOGIN_SCENE);
	}
}
