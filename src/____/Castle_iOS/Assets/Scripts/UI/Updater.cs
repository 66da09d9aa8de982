/*
 * Downloads queued files one after another, with resume and retry. DLEnqueue adds requests, and
 * DLStart installs the callbacks and starts the first one. Each OnResponse then retries the
 * current request, aborts and resets everything, or renames the finished file and starts the next,
 * until the queue is empty.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class Updater {
	private const int maxFailCount = 3;
	private int failCount = 0;

	private Queue<HttpRequester> queHttpReq = new Queue<HttpRequester> ();
	private HttpRequester currReq = null;

	protected DelegateProgress dlProgress = null;
	public delegate void DelegateProgress(int nCurrTask, int nTotalTask,						   long current, long total);
	protected DelegateDone dlDone = null;
	public delegate void DelegateDone(string path, Exception e);
	protected DelegateFinish dlFinish = null;
	public delegate void DelegateFinish(bool bSuc);
	
	int nTotalTask = 0;
	
	private void OnProgress(long current, long total) {
		if (this.dlProgress != null) {
			// The task number counts requests that have left the queue. With 3 enqueued, the first
			// running request reports task 1 of 3.
			this.dlProgress(nTotalTask - queHttpReq.Count, nTotalTask, current, total);
		}
	}
	
	private void OnResponse(string reqUri, string resp, Exception e) {
		if (e != null) {
			var ew = e as WebException;
			if (ew != null && ew.Status != WebExceptionStatus.RequestCanceled &&
			    this.failCount++ < Updater.maxFailCount) {
				Debug.LogError ("DL Error: " + reqUri + "\nRetry: " + this.failCount + "/" + Updater.maxFailCount);
				currReq.Start ();
				return;
			}

			Debug.LogError (string.Format("{0}, DL Abort.", e.Message));
			if (this.dlDone != null) {
				this.dlDone (null, e);
			}
			
			if (this.dlFinish != null) {
				this.dlFinish (false);
			}
			
			// Clears the callbacks and the queue, so later responses notify nobody.
			DLReset ();
		} else {
			failCount = 0;
			// Drops everything from the last dot onward, so "a.bin.DL" becomes "a.bin".
			var dstPath = resp.Substring(0, resp.LastIndexOf('.'));
			File.Move(resp, dstPath);
			if (this.dlDone != null) {
				this.dlDone(dstPath, e);
			}

			if (queHttpReq.Count > 0) {
				currReq = queHttpReq.Dequeue();
				currReq.Start ();
			} else if (this.dlFinish != null) {
				this.dlFinish(true);
			}
		}
	}
	
	public void DLReset () {
		nTotalTask = 0;
		dlProgress = null;
		dlDone = null;
		dlFinish = null;
		queHttpReq.Clear ();
	}

	public void DLEnqueue(string pathLocal, string pathRemote) {
		long start = 0L;
		// The length of an existing partial .DL file becomes the start offset, so an interrupted
		// download resumes.
		string dlPath = pathLocal + ".DL";
		if (File.Exists (dlPath) == true) {
			FileInfo fileInfo = new FileInfo(dlPath);
			start = fileInfo.Length;
		}
		
		queHttpReq.Enqueue (new HttpRequester (
			pathRemote, start.ToString(), "GETF", dlPath, OnProgress, OnResponse));
		nTotalTask++;
	}
	
	public void DLStart(DelegateProgress progress = null,
				 		DelegateDone done = null,
						DelegateFinish finish = null) {
		dlProgress = progress;
		dlDone = done;
		dlFinish = finish;
		// Dequeue throws on an empty queue, so at least one DLEnqueue must come first.
		currReq = queHttpReq.Dequeue ();
		currReq.Start ();
	}
	
	public void DLStop() {
		if (currReq != null) {
			currReq.Stop ();
		}
		DLReset ();
	}
}
