// Stands in for the game's patch server: plain HTTP/1.1 on 127.0.0.1 serving the files of one folder, with
// "Range: bytes=N-" (206) for the downloader that resumes its partial .DL files; 404 for a missing file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
	public class PatchServer
	{
		public readonly string Root;
		public int Port { get; private set; }
		/// <summary>Every request line received ("GET /path", with " from N" for a range), in order (lock it while reading).</summary>
		public readonly List<string> Requests = new List<string>();

		TcpListener m_listener;

		public PatchServer(string root)
		{
			Root = Path.GetFullPath(root);
		}

		/// <summary>Listens on 127.0.0.1:port (0: any free port, see Port).</summary>
		public void Start(int port)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			Console.WriteLine("[patch] serving " + Root + " on http://127.0.0.1:" + Port + "/");
			new Thread(AcceptLoop) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			m_listener?.Stop();
		}

		void AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try { client = m_listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				new Thread(() => Serve(client)) { IsBackground = true }.Start();
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				try
				{
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
					long from = 0;
					long to = -1;
					bool ranged = false;
					string line;
					while (!string.IsNullOrEmpty(line = reader.ReadLine()))
					{
						if (line.StartsWith("Range:", StringComparison.OrdinalIgnoreCase))
						{
							ranged = true;
							// Only one "bytes=N-" or "bytes=N-M" range is read. HTTP also allows a
							// suffix range ("bytes=-N") and several ranges in one header, which
							// this stub does not handle.
							string[] range = line.Substring(6).Trim().Replace("bytes=", string.Empty).Split('-');
							from = long.Parse(range[0]);
							if (range.Length > 1 && range[1].Length > 0) { to = long.Parse(range[1]); }
						}
					}
					if (request.Length < 2) { return; }
					string rel = Uri.UnescapeDataString(request[1].Split('?')[0]).TrimStart('/');
					string path = Path.GetFullPath(Path.Combine(Root, rel));
					int status;
					byte[] body = new byte[0];
					string extra = string.Empty;
					if (!path.StartsWith(Root) || !File.Exists(path))
					{
						status = 404;
					}
					else
					{
						byte[] all = File.ReadAllBytes(path);
						if (to < 0 || to >= all.Length) { to = all.Length - 1; }
						if (ranged && from >= all.Length)
						{
							status = 416;
							extra = "Content-Range: bytes */" + all.Length + "\r\n";
						}
						else
						{
							status = ranged ? 206 : 200;
							body = new byte[to - from + 1];
							Array.Copy(all, from, body, 0, body.Length);
							if (status == 206) { extra = "Content-Range: bytes " + from + "-" + to + "/" + all.Length + "\r\n"; }
						}
					}
					lock (Requests) { Requests.Add(request[0] + " " + request[1] + (ranged ? " from " + from : string.Empty)); }
					Console.WriteLine("[patch] " + request[0] + " " + request[1] + (ranged ? " from " + from : string.Empty) + " -> " + status);
					string head = "HTTP/1.1 " + status + " " + (status == 404 ? "Not Found" : status == 416 ? "Range Not Satisfiable" : status == 206 ? "Partial Content" : "OK") + "\r\n"
						+ "Content-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\n" + extra + "Connection: close\r\n\r\n";
					byte[] h = Encoding.ASCII.GetBytes(head);
					stream.Write(h, 0, h.Length);
					if (request[0] != "HEAD") { stream.Write(body, 0, body.Length); }
				}
				catch (IOException) { }
			}
		}
	}
}
