/*
 * Hashes strings to lowercase hex MD5, and encrypts or decrypts UTF-8 text with DES, carrying the
 * ciphertext as Base64. Both DES methods build their cipher through CreateDES, which turns the key
 * string into an 8-byte key that also serves as the IV. Text encrypted with one key string
 * therefore decrypts only with a key string whose first 8 UTF-8 bytes are the same.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 加密工具: MD5摘要, DES加解密(密钥兼作向量, 结果为Base64)
/// </summary>
public static class ToolEncode
{
	/// <summary>
	/// 32位小写MD5
	/// </summary>
	public static string GetMd5(string str)
	{
		using (MD5 md5 = MD5.Create())
		{
			// A null input is hashed as the empty string.
			byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str ?? string.Empty));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}

	public static string EncryptDES(string strText, string strKey)
	{
		using (DES des = CreateDES(strKey))
		{
			byte[] data = Encoding.UTF8.GetBytes(strText);
			using (MemoryStream ms = new MemoryStream())
			{
				using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
				{
					cs.Write(data, 0, data.Length);
				}
				// The buffer is read only after the CryptoStream is disposed, because disposing
				// writes the final padded block. Reading inside the using block would miss it.
				return Convert.ToBase64String(ms.ToArray());
			}
		}
	}

	/// <summary>
	/// 解密,内容为空或损坏时返回空串
	/// </summary>
	public static string DecryptDES(string strText, string strKey)
	{
		if (string.IsNullOrEmpty(strText))
		{
			return string.Empty;
		}
		try
		{
			using (DES des = CreateDES(strKey))
			{
				byte[] data = Convert.FromBase64String(strText);
				// TransformFinalBlock strips the padding. Bad Base64 throws FormatException, and a
				// wrong key or damaged data throws CryptographicException; both of these become an
				// empty string.
				byte[] plain = des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length);
				return Encoding.UTF8.GetString(plain);
			}
		}
		catch (FormatException)
		{
			return string.Empty;
		}
		catch (CryptographicException)
		{
			return string.Empty;
		}
	}

	static DES CreateDES(string strKey)
	{
		// The key is the first 8 UTF-8 bytes of strKey, padded with zeros: "abc" gives 61 62 63 00
		// 00 00 00 00, and longer keys are cut to 8 bytes.
		byte[] key = new byte[8];
		byte[] src = Encoding.UTF8.GetBytes(strKey);
		Array.Copy(src, key, Math.Min(src.Length, key.Length));
		DES des = DES.Create();
		des.Key = key;
		des.IV = key;
		return des;
	}
}
