/*
 * Downloads a URI into a file on a thread-pool task, using one shared HttpClient. Start creates a
 * cancellation source and runs Run; Stop cancels it. Run resumes from the file length already on
 * disk with a Range header, appends when the server answers 206, and rewrites the file on any
 * other success status. It reports progress after each 8 KB read and finishes by calling the
 * response callback with the path, or with null and an error. The only method it supports is
 * "GETF".
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

// HTTP请求: "GETF" 下载到文件, 从已下载的长度续传; 进度和结果由回调通知(在下载线程上)
public class HttpRequester {
	public delegate void DelegateProgress(long current, long total);
	public delegate void DelegateResponse(string reqUri, string resp, Exception e);

	private static readonly HttpClient client = new HttpClient ();

	private string uri;
	private long start;
	private string method;
	private string path;
	private DelegateProgress dlProgress;
	private DelegateResponse dlResponse;
	private CancellationTokenSource cts = null;

	public HttpRequester(string uri, string start, string method, string path,
	                     DelegateProgress progress, DelegateResponse response) {
		this.uri = uri;
		// A start value that is not a number throws FormatException here in the constructor. Run
		// replaces this value with the file length when the file exists.
		this.start = long.Parse (start);
		this.method = method;
		this.path = path;
		this.dlProgress = progress;
		this.dlResponse = response;
	}

	public void Start() {
		this.cts = new CancellationTokenSource ();
		var token = this.cts.Token;
		Task.Run (() => this.Run (token));
	}

	public void Stop() {
		if (this.cts != null) {
			this.cts.Cancel ();
		}
	}

	private void Run(CancellationToken token) {
		try {
			if (this.method != "GETF") {
				throw new NotSupportedException (this.method);
			}
			// 续传: 从文件已有的长度开始
			if (File.Exists (this.path)) {
				this.start = new FileInfo (this.path).Length;
			}
			var req = new HttpRequestMessage (HttpMethod.Get, this.uri);
			if (this.start > 0) {
				req.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue (this.start, null);
			}
			// ResponseHeadersRead returns as soon as the headers arrive, so the body streams
			// through. .Result blocks this worker thread and wraps failures in AggregateException,
			// which the catch block unwraps.
			using (var resp = client.SendAsync (req, HttpCompletionOption.ResponseHeadersRead, token).Result) {
				if (!resp.IsSuccessStatusCode) {
					throw new WebException ((int)resp.StatusCode + " " + this.uri, WebExceptionStatus.ProtocolError);
				}
				bool partial = resp.StatusCode == HttpStatusCode.PartialContent;
				// With 1000 bytes on disk and a 206 reply of Content-Length 500, counting starts
				// at 1000 with a total of 1500. If the server ignores Range and answers 200,
				// counting restarts at 0 and FileMode.Create truncates the file.
				long current = partial ? this.start : 0;
				// Without a Content-Length header, total equals the starting count, so current can
				// grow past total.
				long total = current + (resp.Content.Headers.ContentLength ?? 0);
				using (var input = resp.Content.ReadAsStream (token))
				using (var output = new FileStream (this.path, partial ? FileMode.Append : FileMode.Create)) {
					var buf = new byte[8192];
					int n;
					while ((n = input.Read (buf, 0, buf.Length)) > 0) {
						// Cancellation is checked after each read, so the download stops within
						// one buffer of Stop being called.
						token.ThrowIfCancellationRequested ();
						output.Write (buf, 0, n);
						current += n;
						if (this.dlProgress != null) {
							this.dlProgress (current, total);
						}
					}
				}
			}
			// dlResponse is invoked without a null check, so callers must supply it.
			this.dlResponse (this.uri, this.path, null);
		} catch (Exception e) {
			// Cancellation becomes a RequestCanceled WebException and HttpRequestException becomes
			// ConnectFailure; any other exception is passed on unchanged.
			var inner = e is AggregateException ? e.InnerException : e;
			if (inner is OperationCanceledException) {
				inner = new WebException ("canceled", WebExceptionStatus.RequestCanceled);
			} else if (inner is HttpRequestException) {
				inner = new WebException (inner.Message, inner, WebExceptionStatus.ConnectFailure, null);
			}
			this.dlResponse (this.uri, null, inner);
		}
	}
}
