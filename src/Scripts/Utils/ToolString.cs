/*
 * Regex checks for identifier-style names, Chinese characters and phone numbers, plus loading of
 * the sensitive-word list from Resources.
 */
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// 字符串检查
/// </summary>
public static class ToolString
{
	/// <summary>
	/// 只含数字、字母和下划线
	/// </summary>
	public static bool IsValid(ref string str)
	{
		// The * quantifier lets the empty string pass.
		return Regex.IsMatch(str, "^[0-9A-Za-z_]*$");
	}

	/// <summary>
	/// 是否含有中文
	/// </summary>
	public static bool IsHaveChinese(ref string str)
	{
		// A single character in the common CJK range U+4E00 to U+9FA5 is enough for a match.
		return Regex.IsMatch(str, "[\u4e00-\u9fa5]");
	}

	/// <summary>
	/// 手机号(11位,1开头)或座机号(区号-号码)
	/// </summary>
	public static bool CheckTelNum(string str)
	{
		return Regex.IsMatch(str, @"^(1\d{10}|0\d{2,3}-?\d{7,8})$");
	}

	/// <summary>
	/// 敏感词表(Resources/SensitiveCharacter),每行一个词,行尾带一个分隔符
	/// </summary>
	public static string strSensitiveCharacter
	{
		get
		{
			TextAsset ta = Resources.Load("SensitiveCharacter") as TextAsset;
			// The asset is loaded again on every read of the property; a missing asset gives an
			// empty string.
			return ta != null ? ta.text : string.Empty;
		}
	}
}
