// Stands in for the game's platform server and game server: TCP on 127.0.0.1 speaking the game's frame
// (12-byte header dwMainID, dwSubID, dwDataSize, little-endian, then the data). Logs every frame it receives and
// answers as its reply script says.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Servers
{
	/// <summary>A received frame.</summary>
	public class Frame
	{
		public uint Main, Sub;
		public byte[] Data;
		public T As<T>() { return Converter.Bytes2Struct<T>(Data); }
		public override string ToString() { return Main + "," + Sub + " (" + Data.Length + " bytes)"; }
	}

	public class FrameServer
	{
		public readonly string Name;
		public ReplyScript Script;
		public int Port { get; private set; }
		/// <summary>Every frame received, in order (lock it while reading).</summary>
		public readonly List<Frame> Received = new List<Frame>();

		TcpListener m_listener;
		readonly List<NetworkStream> m_clients = new List<NetworkStream>();

		public FrameServer(string name, ReplyScript script)
		{
			Name = name;
			Script = script ?? new ReplyScript();
		}

		/// <summary>Listens on 127.0.0.1:port (0: any free port, see Port).</summary>
		public void Start(int port)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			Console.WriteLine("[" + Name + "] listening on 127.0.0.1:" + Port);
			new Thread(AcceptLoop) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			m_listener?.Stop();
			lock (m_clients)
			{
				foreach (NetworkStream c in m_clients) { c.Close(); }
				m_clients.Clear();
			}
		}

		/// <summary>Sends a message to every connected client (a push from the server).</summary>
		public void Push(uint main, uint sub, byte[] data)
		{
			lock (m_clients)
			{
				foreach (NetworkStream c in m_clients) { Send(c, main, sub, data); }
			}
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
			NetworkStream stream = client.GetStream();
			lock (m_clients) { m_clients.Add(stream); }
			try
			{
				foreach (ReplyScript.Message m in Script.OnConnect) { Send(stream, m.Main, m.Sub, m.Data); }
				byte[] head = new byte[12];
				while (ReadAll(stream, head))
				{
					Frame f = new Frame { Main = BitConverter.ToUInt32(head, 0), Sub = BitConverter.ToUInt32(head, 4) };
					f.Data = new byte[BitConverter.ToUInt32(head, 8)];
					if (!ReadAll(stream, f.Data)) { break; }
					lock (Received) { Received.Add(f); }
					Console.WriteLine("[" + Name + "] << " + f);
					// Replies are picked by the (main, sub) pair alone and the frame's data is
					// never read, so the same ids always get the same scripted messages, and a
					// pair the script lacks gets no answer.
					if (Script.Replies.TryGetValue((f.Main, f.Sub), out List<ReplyScript.Message> replies))
					{
						foreach (ReplyScript.Message m in replies) { Send(stream, m.Main, m.Sub, m.Data); }
					}
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			finally
			{
				lock (m_clients) { m_clients.Remove(stream); }
				client.Close();
			}
		}

		void Send(NetworkStream stream, uint main, uint sub, byte[] data)
		{
			byte[] buf = new byte[12 + data.Length];
			BitConverter.GetBytes(main).CopyTo(buf, 0);
			BitConverter.GetBytes(sub).CopyTo(buf, 4);
			BitConverter.GetBytes((uint)data.Length).CopyTo(buf, 8);
			data.CopyTo(buf, 12);
			try
			{
				lock (stream) { stream.Write(buf, 0, buf.Length); }
				Console.WriteLine("[" + Name + "] >> " + main + "," + sub + " (" + data.Length + " bytes)");
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
		}

		static bool ReadAll(Stream s, byte[] buf)
		{
			int read = 0;
			while (read < buf.Length)
			{
				int n = s.Read(buf, read, buf.Length - read);
				if (n <= 0) { return false; }
				read += n;
			}
			return true;
		}
	}
}
