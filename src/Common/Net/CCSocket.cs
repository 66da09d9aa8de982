/*
 * TCP client whose connect and receive run off the main thread, while the main loop polls the
 * state and pulls messages. One lock guards the socket, the state, the receiving flag and the
 * queue. Open replaces any old socket, OnConnect records the result, Receive starts a thread that
 * reads a header plus its payload and queues each message, and Send writes both in one buffer.
 * Background work checks that its socket is still the current one, so results from a closed socket
 * never overwrite a newer connection's state.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// 游戏的TCP客户端: 连接不阻塞主线程,GetNS()查询状态;
/// 消息格式为消息头CMD_Command(主ID,子ID,数据长度)加数据;
/// Receive()开启后台收包线程,主循环用GetNetMes()逐条取出
/// </summary>
public class CCSocket
{
	/// <summary>
	/// Must equal the marshalled size of CMD_Command, since Send copies that many bytes of it and
	/// ReceiveLoop reads that many per header.
	/// </summary>
	private const int HEAD_SIZE = 12;

	private readonly object m_lock = new object();
	private readonly Queue<CMD_Net_Mes> m_queMes = new Queue<CMD_Net_Mes>();
	private Socket m_socket = null;
	private NetState m_ns = NetState.NSNetClose;
	private bool m_bReceiving = false;

	/// <summary>
	/// 当前网络状态;已收到的消息取完之前仍报告已连接
	/// </summary>
	public NetState GetNS()
	{
		lock (m_lock)
		{
			// Reporting connected while messages remain lets the dispatcher drain messages that
			// were read before the peer closed.
			if (m_queMes.Count > 0)
			{
				return NetState.NSConnected;
			}
			return m_ns;
		}
	}

	public void ConnectIP(string strIP, int iPort)
	{
		IPAddress ip = IPAddress.Parse(strIP);
		Socket s = Open(new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp));
		s.BeginConnect(ip, iPort, OnConnect, s);
	}

	public void ConnectHost(string strHost, int iPort)
	{
		Socket s = Open(new Socket(SocketType.Stream, ProtocolType.Tcp));
		s.BeginConnect(strHost, iPort, OnConnect, s);
	}

	private Socket Open(Socket s)
	{
		// Closing first drops the previous socket and its queued messages before the new socket
		// becomes current.
		Close();
		s.NoDelay = true;
		lock (m_lock)
		{
			m_socket = s;
			m_ns = NetState.NSConnecting;
		}
		return s;
	}

	private void OnConnect(IAsyncResult ar)
	{
		Socket s = (Socket)ar.AsyncState;
		NetState ns;
		try
		{
			s.EndConnect(ar);
			ns = NetState.NSConnected;
		}
		catch (SocketException e)
		{
			// Name-resolution failures become NSNetInvalid; any other socket error becomes
			// NSNetError.
			ns = (e.SocketErrorCode == SocketError.HostNotFound || e.SocketErrorCode == SocketError.NoData) ? NetState.NSNetInvalid : NetState.NSNetError;
		}
		catch (ObjectDisposedException)
		{
			// The socket was closed by Close or by a newer connect, so its result is ignored.
			return;
		}
		SetState(s, ns);
	}

	private void SetState(Socket s, NetState ns)
	{
		lock (m_lock)
		{
			if (s == m_socket)
			{
				m_ns = ns;
			}
		}
	}

	/// <summary>
	/// 开始收包(后台线程)
	/// </summary>
	public void Receive()
	{
		Socket s;
		lock (m_lock)
		{
			// Allows one receive thread per connection; Close resets m_bReceiving.
			if (m_socket == null || m_ns != NetState.NSConnected || m_bReceiving)
			{
				return;
			}
			m_bReceiving = true;
			s = m_socket;
		}
		Thread thread = new Thread(() => ReceiveLoop(s));
		thread.IsBackground = true;
		thread.Start();
	}

	private void ReceiveLoop(Socket s)
	{
		byte[] head = new byte[HEAD_SIZE];
		try
		{
			while (true)
			{
				if (!ReadAll(s, head))
				{
					SetState(s, NetState.NSNetClose);
					return;
				}
				CMD_Command cmd = Converter.Bytes2Struct<CMD_Command>(head);
				CMD_Net_Mes mes = new CMD_Net_Mes();
				mes.dwMainID = cmd.dwMainID;
				mes.dwSubID = cmd.dwSubID;
				mes.dwDataSize = cmd.dwDataSize;
				mes.nsNet = NetState.NSConnected;
				mes.byteData = new byte[cmd.dwDataSize];
				if (!ReadAll(s, mes.byteData))
				{
					SetState(s, NetState.NSNetClose);
					return;
				}
				lock (m_lock)
				{
					// If the connection was replaced during the read, the message is discarded and
					// the thread ends.
					if (s != m_socket)
					{
						return;
					}
					m_queMes.Enqueue(mes);
				}
			}
		}
		catch (SocketException)
		{
			SetState(s, NetState.NSNetError);
		}
		catch (ObjectDisposedException)
		{
		}
	}

	private static bool ReadAll(Socket s, byte[] buf)
	{
		int iRead = 0;
		while (iRead < buf.Length)
		{
			int n = s.Receive(buf, iRead, buf.Length - iRead, SocketFlags.None);
			// Zero from Receive means the peer closed. Partial reads loop until the buffer is
			// full; for example, a 40-byte payload that arrives as 30 and then 10 bytes takes two
			// calls.
			if (n <= 0)
			{
				return false;
			}
			iRead += n;
		}
		return true;
	}

	/// <summary>
	/// 取出一条收到的消息(CMD_Net_Mes),没有则为null
	/// </summary>
	public void GetNetMes(ref object obj)
	{
		lock (m_lock)
		{
			// Null when the queue is empty, which ends the dispatcher's drain loop.
			obj = m_queMes.Count > 0 ? (object)m_queMes.Dequeue() : null;
		}
	}

	/// <summary>
	/// 发送消息: 消息头加dwLen字节数据
	/// </summary>
	public void Send(uint dwMainID, uint dwSubID, byte[] data, uint dwLen)
	{
		Socket s;
		lock (m_lock)
		{
			// A send while not connected is dropped without error.
			if (m_socket == null || m_ns != NetState.NSConnected)
			{
				return;
			}
			s = m_socket;
		}
		CMD_Command cmd;
		cmd.dwMainID = dwMainID;
		cmd.dwSubID = dwSubID;
		cmd.dwDataSize = dwLen;
		byte[] buf = new byte[HEAD_SIZE + dwLen];
		Array.Copy(Converter.Struct2Bytes(cmd), buf, HEAD_SIZE);
		if (dwLen > 0)
		{
			Array.Copy(data, 0, buf, HEAD_SIZE, dwLen);
		}
		try
		{
			s.Send(buf);
		}
		catch (SocketException)
		{
			SetState(s, NetState.NSNetError);
		}
		catch (ObjectDisposedException)
		{
		}
	}

	public void Close()
	{
		Socket s;
		lock (m_lock)
		{
			s = m_socket;
			m_socket = null;
			m_ns = NetState.NSNetClose;
			m_bReceiving = false;
			m_queMes.Clear();
		}
		if (s != null)
		{
			s.Close();
		}
	}
}
