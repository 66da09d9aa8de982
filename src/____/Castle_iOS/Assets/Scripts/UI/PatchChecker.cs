/*
 * Drives the patch update. Check downloads the server's md5.txt as md5.txt.new and compares it
 * with the local md5.txt through PatchUtil. It then either adopts the new list, when nothing
 * differs, or keeps the differing entries in dictDiff and asks the user. Download must come after
 * a check: it fetches every file in dictDiff again, checks each file's MD5 as it arrives, and
 * adopts the new list only if every download succeeds and every hash matches. Results reach
 * PatchUI only through its errno and next* fields.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

// 补丁检查: 从补丁服下载MD5列表, 与本地列表比较, 下载有变化的文件并校验MD5
public class PatchChecker {
	public enum UIStatus {
		NONE,
		BEYOND_DATE,
		UP_TO_DATE,
		VERIFYING,
		VERIFY_FAIL,
		UPDATE_IDLE,
		UPDATE_CONNECTING,
		UPDATE_CHECKING,
		UPDATE_INTRO,
		UPDATE_DECOMPRESS,
		UPDATE_MD5,
		UPDATE_RES,
		UPDATE_APP,
		UPDATE_DEMAND,
		// 以下状态显示对话框
		UPDATE_ASK_RES,
		UPDATE_ASK_APP,
		UPDATE_ASK_STORAGE,
		UPDATE_APP_FINISH,
		UPDATE_CHECKERR,
		UPDATE_FILE_ERR,
		UPDATE_DEC_ERR,
		UPDATE_FAIL,
	}

	public const string MD5_LIST = "md5.txt";

	// 是否经过版本检查(决定连接正式平台服)
	public static bool underVersion = false;

	private PatchUI ui;
	private UpdateReport report;
	private Updater updater = new Updater ();
	private Dictionary<string, string> dictDiff;

	public PatchChecker(PatchUI ui, UpdateReport report) {
		this.ui = ui;
		this.report = report;
	}

	public static string UrlPatches {
		get { return "http://" + VersionDefine.hostPatches + ":" + MetaData.getInt ("PatchPort", 80) + "/"; }
	}

	private static string LocalPath(string name) {
		return Path.Combine (Application.persistentDataPath, name);
	}

	private void Status(UIStatus status) {
		// Only records the next status on the UI object.
		ui.nextStatus = status;
	}

	/// <summary>
	/// Sets the error number and detail text along with the status.
	/// </summary>
	private void Fail(UIStatus status, PatchUI.ERRNO errno, string detail) {
		ui.errno = errno;
		ui.nextDetail = detail;
		Status (status);
	}

	// 开始检查
	public void Check() {
		// Setting this to true here marks that a version check has started.
		underVersion = true;
		Status (UIStatus.UPDATE_CONNECTING);
		string newList = LocalPath (MD5_LIST + ".new");
		// Removes any earlier md5.txt.new so an old list is never compared; File.Delete does
		// nothing when the file is missing.
		File.Delete (newList);
		updater.DLReset ();
		updater.DLEnqueue (newList, UrlPatches + MD5_LIST);
		updater.DLStart (null, null, bSuc => {
			if (!bSuc) {
				Fail (UIStatus.UPDATE_CHECKERR, PatchUI.ERRNO.DownloadFail, string.Empty);
				return;
			}
			Status (UIStatus.UPDATE_CHECKING);
			// dictDiff keys are relative paths as they appear in md5.txt, and its values are the
			// expected MD5 strings.
			dictDiff = PatchUtil.getDiffMD5 (PatchUtil.getFullMD5 (newList), PatchUtil.getFullMD5 (LocalPath (MD5_LIST)));
			if (dictDiff.Count == 0) {
				// With no differences, the new list replaces the local one, so the next check
				// compares against it.
				File.Copy (newList, LocalPath (MD5_LIST), true);
				Status (UIStatus.UP_TO_DATE);
			} else {
				ui.nextDetail = dictDiff.Count + " files";
				Status (UIStatus.UPDATE_ASK_RES);
			}
		});
	}

	// 确认下载资源
	public void Download() {
		Status (UIStatus.UPDATE_RES);
		updater.DLReset ();
		foreach (var kv in dictDiff) {
			string local = LocalPath (kv.Key);
			Directory.CreateDirectory (Path.GetDirectoryName (local));
			// The old file is deleted before it is queued, so no earlier content stays at that
			// path.
			File.Delete (local);
			updater.DLEnqueue (local, UrlPatches + kv.Key);
		}
		bool bMD5Fail = false;
		updater.DLStart ((nCurr, nTotal, current, total) => {
			// Overall progress is (finished files + fraction of the current file) / file count,
			// taking nCurr as the 1-based number of the current file. The second of 4 files, half
			// done, gives (1 + 0.5) / 4 = 0.375.
			ui.nextProgress = (nCurr - 1 + (total > 0 ? (float)current / total : 0)) / nTotal;
		}, (path, e) => {
			if (path == null) {
				return;
			}
			Status (UIStatus.UPDATE_MD5);
			// Rebuilds the dictDiff key from the local path with forward slashes, so it matches
			// the list entries on Windows too.
			string key = Path.GetRelativePath (Application.persistentDataPath, path).Replace ('\\', '/');
			// A mismatch deletes the file and reports it, but the other downloads go on; the final
			// callback decides the outcome.
			if (GetMD5 (path) != dictDiff[key]) {
				bMD5Fail = true;
				File.Delete (path);
				report.Report (VersionDefine.hostPlatform, (int)VersionDefine.m_dwPlatPort, "MD5SumPatchFail " + key);
			}
		}, bSuc => {
			if (!bSuc) {
				Fail (UIStatus.UPDATE_FILE_ERR, PatchUI.ERRNO.DownloadPatchesFail, string.Empty);
			} else if (bMD5Fail) {
				Fail (UIStatus.UPDATE_FAIL, PatchUI.ERRNO.MD5SumPatchFail, string.Empty);
			} else {
				// md5.txt is replaced only here, so a failed update keeps the old list and the
				// same files differ again on the next check.
				File.Copy (LocalPath (MD5_LIST + ".new"), LocalPath (MD5_LIST), true);
				Status (UIStatus.UP_TO_DATE);
			}
		});
	}

	public void Stop() {
		updater.DLStop ();
	}

	public static string GetMD5(string path) {
		using (var md5 = System.Security.Cryptography.MD5.Create ())
		using (var stream = File.OpenRead (path)) {
			// Gives lowercase hex with no dashes; the comparison with the list values is
			// case-sensitive.
			return BitConverter.ToString (md5.ComputeHash (stream)).Replace ("-", string.Empty).ToLower ();
		}
	}
}
