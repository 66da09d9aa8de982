/*
 * Stores text and byte files under Application.persistentDataPath, in an optional subfolder given
 * by strPath. Every method builds its path through FullName. Writes create any missing directories
 * first and replace an existing file. Reads and the delete check that the file exists first, so a
 * missing file gives null or does nothing, with no exception.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 本地存档文件: 放在 persistentDataPath/strPath/strName
/// </summary>
public static class ToolFile
{
	static string FullName(string strPath, string strName)
	{
		// A null strPath becomes empty, which puts the file directly under persistentDataPath.
		// Path.Combine returns strName alone if strName is a rooted path.
		return Path.Combine(Application.persistentDataPath, strPath ?? string.Empty, strName);
	}

	public static void WriteFile(string strPath, string strName, string strData)
	{
		string file = FullName(strPath, strName);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, strData);
	}

	/// <summary>
	/// 读文本,文件不存在返回null
	/// </summary>
	public static string ReadFileData(string strPath, string strName)
	{
		string file = FullName(strPath, strName);
		return File.Exists(file) ? File.ReadAllText(file) : null;
	}

	public static void SaveByte(string strPath, string strName, byte[] data)
	{
		string file = FullName(strPath, strName);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllBytes(file, data);
	}

	/// <summary>
	/// 读字节,文件不存在返回null
	/// </summary>
	public static byte[] ReadByte(string strPath, string strName)
	{
		string file = FullName(strPath, strName);
		return File.Exists(file) ? File.ReadAllBytes(file) : null;
	}

	public static void DeleteFile(string strPath, string strName)
	{
		string file = FullName(strPath, strName);
		if (File.Exists(file))
		{
			File.Delete(file);
		}
	}
}
