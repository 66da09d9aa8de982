/*
 * Converts between byte arrays and marshalled structs for network messages and saved data, using a
 * temporary unmanaged buffer for each conversion. Reads pad short input with zeros, so a struct
 * can be read from a truncated or null array, and array reads take as many whole structs as fit.
 * The text helpers treat the first zero byte as the end of a UTF-8 string.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// 结构体与字节流互转(网络消息与存档),文本字段为UTF-8,以0补齐
/// </summary>
public static class Converter
{
	/// <summary>
	/// 结构体转字节流
	/// </summary>
	public static byte[] Struct2Bytes<T>(T st)
	{
		return StructToBytes(st);
	}

	public static byte[] StructToBytes(object st)
	{
		int iSize = Marshal.SizeOf(st);
		byte[] bytes = new byte[iSize];
		// The buffer is freed in finally even if marshalling throws.
		IntPtr ptr = Marshal.AllocHGlobal(iSize);
		try
		{
			// false because the fresh buffer holds no earlier struct whose contents would need
			// freeing.
			Marshal.StructureToPtr(st, ptr, false);
			Marshal.Copy(ptr, bytes, 0, iSize);
		}
		finally
		{
			Marshal.FreeHGlobal(ptr);
		}
		return bytes;
	}

	/// <summary>
	/// 结构体数组转字节流(依次排列)
	/// </summary>
	public static byte[] Structs2Bytes<T>(T[] sts)
	{
		int iSize = Marshal.SizeOf(typeof(T));
		// Structs are laid end to end; for example, 3 structs of 8 bytes give 24 bytes.
		byte[] bytes = new byte[iSize * sts.Length];
		for (int i = 0; i < sts.Length; i++)
		{
			Array.Copy(StructToBytes(sts[i]), 0, bytes, i * iSize, iSize);
		}
		return bytes;
	}

	/// <summary>
	/// 字节流转结构体,不足部分按0处理
	/// </summary>
	public static object BytesToStruct(byte[] bytes, Type type)
	{
		return BytesToStruct(bytes, 0, type);
	}

	static object BytesToStruct(byte[] bytes, int iOffset, Type type)
	{
		int iSize = Marshal.SizeOf(type);
		byte[] buf = new byte[iSize];
		// Bytes past the input stay zero. For example, a 6-byte input for an 8-byte struct copies
		// 6 bytes and leaves 2 as zero; a null input or an offset past the end gives a zeroed
		// struct.
		if (bytes != null && bytes.Length > iOffset)
		{
			Array.Copy(bytes, iOffset, buf, 0, Math.Min(iSize, bytes.Length - iOffset));
		}
		IntPtr ptr = Marshal.AllocHGlobal(iSize);
		try
		{
			Marshal.Copy(buf, 0, ptr, iSize);
			return Marshal.PtrToStructure(ptr, type);
		}
		finally
		{
			Marshal.FreeHGlobal(ptr);
		}
	}

	public static T Bytes2Struct<T>(byte[] bytes)
	{
		return (T)BytesToStruct(bytes, 0, typeof(T));
	}

	/// <summary>
	/// 字节流转结构体数组: 从iOffset起,能放下几个就读几个
	/// </summary>
	public static T[] Bytes2Structs<T>(byte[] bytes, int iOffset = 0)
	{
		int iSize = Marshal.SizeOf(typeof(T));
		// Integer division drops a trailing partial struct: 20 bytes from offset 0 with size 8
		// yield 2 structs.
		int iCount = bytes == null ? 0 : Math.Max(0, bytes.Length - iOffset) / iSize;
		T[] sts = new T[iCount];
		for (int i = 0; i < iCount; i++)
		{
			sts[i] = (T)BytesToStruct(bytes, iOffset + i * iSize, typeof(T));
		}
		return sts;
	}

	/// <summary>
	/// 从字节流头部取出一个T,并将其从字节流中去掉
	/// </summary>
	public static T Unpack<T>(ref byte[] data)
	{
		T st = Bytes2Struct<T>(data);
		// If data is shorter than T, all of it is consumed and the rest is empty.
		int iSize = Math.Min(Marshal.SizeOf(typeof(T)), data.Length);
		byte[] rest = new byte[data.Length - iSize];
		Array.Copy(data, iSize, rest, 0, rest.Length);
		data = rest;
		return st;
	}

	public static int Bytes2Int(byte[] bytes)
	{
		return BitConverter.ToInt32(bytes, 0);
	}

	public static byte[] Int2Bytes(int i)
	{
		return BitConverter.GetBytes(i);
	}

	/// <summary>
	/// UTF-8字节转字符串,到第一个0为止
	/// </summary>
	public static string Bytes2String(this byte[] bytes)
	{
		if (bytes == null)
		{
			return string.Empty;
		}
		return Encoding.UTF8.GetString(bytes, 0, RealLength(bytes));
	}

	/// <summary>
	/// 去掉补齐的0后的字符串
	/// </summary>
	public static string RealTrim(ref byte[] bytes)
	{
		return Bytes2String(bytes);
	}

	public static string RealTrim(byte[] bytes)
	{
		return Bytes2String(bytes);
	}

	public static string RealTrim(this string str)
	{
		return str.TrimEnd('\0');
	}

	/// <summary>
	/// 比较两段文本字节(不计补齐的0)
	/// </summary>
	public static bool BytesCompare_Base64(byte[] a, byte[] b)
	{
		// Compares only the part of each array before its first zero, by way of Base64 strings of
		// those parts.
		return Base64(a) == Base64(b);
	}

	static string Base64(byte[] bytes)
	{
		return bytes == null ? string.Empty : Convert.ToBase64String(bytes, 0, RealLength(bytes));
	}

	static int RealLength(byte[] bytes)
	{
		int i = Array.IndexOf(bytes, (byte)0);
		// No zero byte means the whole array is text.
		return i < 0 ? bytes.Length : i;
	}
}
