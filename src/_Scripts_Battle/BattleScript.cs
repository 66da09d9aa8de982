/*
 * Loads battle setup data: a table of left units, a table of right units and a list of fighting
 * records. LoadScript sets m_szPath and must run before the other methods, which all build their
 * file paths from it. At load, the bundled battle_script resource is copied into persistent
 * storage if it is not already there, then read back as three length-prefixed LZMA blocks. The
 * tab-separated readers (ReadUL, ReadUR, ReadFS) fill the same three fields from text tables, and
 * SaveScriptsLZMA writes those fields in the block order that LoadScriptsLZMA expects.
 */
using System;
using System.IO;
using UnityEngine;

public class BattleScript : MonoBehaviour
{
	private string m_szPath;

	public CMD_G_FightingSave[] m_FightSave;

	public CMD_G_MonsterInfo m_LeftUnits;

	public CMD_G_MonsterInfo m_RightUnits;

	private char[] m_cSpliter = new char[]
	{
		'\t'
	};

	/// <summary>
	/// A blank cell reads as 0; any other text that is not a valid integer makes int.Parse throw.
	/// </summary>
	private int ParseInt(string szString)
	{
		if (string.Empty == szString)
		{
			return 0;
		}
		return int.Parse(szString);
	}

	private byte ParseByte(string szString)
	{
		if (string.Empty == szString)
		{
			return 0;
		}
		return byte.Parse(szString);
	}

	/// <summary>
	/// Copies the bundled text table BattleSceneIni/szFileName to m_szPath as a .txt file on first
	/// use, so the readers below can open it from disk.
	/// </summary>
	private void CheckExistence(string szFileName)
	{
		if (!File.Exists(this.m_szPath + szFileName + ".txt"))
		{
			if (!Directory.Exists(this.m_szPath))
			{
				Directory.CreateDirectory(this.m_szPath);
			}
			TextAsset textAsset = (TextAsset)Resources.Load("BattleSceneIni/" + szFileName, typeof(TextAsset));
			StreamWriter streamWriter = File.CreateText(this.m_szPath + szFileName + ".txt");
			streamWriter.Write(textAsset.text);
			streamWriter.Close();
		}
	}

	/// <summary>
	/// With bForceRewrite false, the bundled binary is copied only when no copy exists yet; with
	/// true, it is written over the existing file each time.
	/// </summary>
	private void CheckExistenceLZMA(bool bForceRewrite)
	{
		if (!bForceRewrite)
		{
			if (!File.Exists(this.m_szPath + "battle_script.bytes"))
			{
				if (!Directory.Exists(this.m_szPath))
				{
					Directory.CreateDirectory(this.m_szPath);
				}
				TextAsset textAsset = (TextAsset)Resources.Load("BattleSceneIni/battle_script", typeof(TextAsset));
				BinaryWriter binaryWriter = new BinaryWriter(File.Open(this.m_szPath + "battle_script.bytes", FileMode.OpenOrCreate));
				binaryWriter.Write(textAsset.bytes);
				binaryWriter.Close();
			}
		}
		else
		{
			if (!Directory.Exists(this.m_szPath))
			{
				Directory.CreateDirectory(this.m_szPath);
			}
			TextAsset textAsset2 = (TextAsset)Resources.Load("BattleSceneIni/battle_script", typeof(TextAsset));
			BinaryWriter binaryWriter2 = new BinaryWriter(File.Open(this.m_szPath + "battle_script.bytes", FileMode.OpenOrCreate));
			binaryWriter2.Write(textAsset2.bytes);
			binaryWriter2.Close();
		}
	}

	/// <summary>
	/// Skips two header lines, then reads at most 5 rows; column 0 is ignored and columns 1 to 3
	/// give ID, max HP and max MP. Slots with no row stay 0.
	/// </summary>
	private void ReadUR(string szFileName)
	{
		this.m_RightUnits = default(CMD_G_MonsterInfo);
		this.m_RightUnits.iMonsterID = new int[5];
		this.m_RightUnits.iMaxHP = new int[5];
		this.m_RightUnits.iMaxMP = new int[5];
		using (StreamReader streamReader = new StreamReader(this.m_szPath + szFileName + ".txt"))
		{
			streamReader.ReadLine();
			streamReader.ReadLine();
			int num = 0;
			string text;
			while ((text = streamReader.ReadLine()) != null && num < 5)
			{
				string[] array = text.Split(this.m_cSpliter);
				this.m_RightUnits.iMonsterID[num] = this.ParseInt(array[1]);
				this.m_RightUnits.iMaxHP[num] = this.ParseInt(array[2]);
				this.m_RightUnits.iMaxMP[num] = this.ParseInt(array[3]);
				num++;
			}
		}
		Debug.LogError("done LoadScript: " + szFileName);
	}

	private void ReadUL(string szFileName)
	{
		this.m_LeftUnits = default(CMD_G_MonsterInfo);
		this.m_LeftUnits.iMonsterID = new int[5];
		this.m_LeftUnits.iMaxHP = new int[5];
		this.m_LeftUnits.iMaxMP = new int[5];
		using (StreamReader streamReader = new StreamReader(this.m_szPath + szFileName + ".txt"))
		{
			streamReader.ReadLine();
			streamReader.ReadLine();
			int num = 0;
			string text;
			while ((text = streamReader.ReadLine()) != null && num < 5)
			{
				string[] array = text.Split(this.m_cSpliter);
				this.m_LeftUnits.iMonsterID[num] = this.ParseInt(array[1]);
				this.m_LeftUnits.iMaxHP[num] = this.ParseInt(array[2]);
				this.m_LeftUnits.iMaxMP[num] = this.ParseInt(array[3]);
				num++;
			}
		}
		Debug.LogError("done LoadScript: " + szFileName);
	}

	private void ReadFS(string szFileName)
	{
		// Each data row must hold 105 tab-separated cells: round, attacker and action, then 10
		// targets, 10 HP and 10 MP reductions, 6 and 6 skill status values, and 60 status values.
		BetterList<CMD_G_FightingSave> betterList = new BetterList<CMD_G_FightingSave>();
		using (StreamReader streamReader = new StreamReader(this.m_szPath + szFileName + ".txt"))
		{
			streamReader.ReadLine();
			streamReader.ReadLine();
			int num = 0;
			string text;
			while ((text = streamReader.ReadLine()) != null)
			{
				string[] array = text.Split(this.m_cSpliter);
				// The column index restarts for each row; for example, cbTarget[0] is cell 3,
				// iReduceHP[0] is cell 13 and cbStatus runs from cell 45 to cell 104.
				num = 0;
				CMD_G_FightingSave item = new CMD_G_FightingSave
				{
					cbTarget = new byte[10],
					iReduceHP = new int[10],
					iReduceMP = new int[10],
					iSkillStatusHP = new int[6],
					iSkillStatusMP = new int[6],
					cbStatus = new int[60],
					cbRound = this.ParseInt(array[num++]),
					cbAttackUser = this.ParseByte(array[num++]),
					cbAction = this.ParseInt(array[num++])
				};
				for (int i = 0; i < 10; i++)
				{
					item.cbTarget[i] = this.ParseByte(array[num++]);
				}
				for (int j = 0; j < 10; j++)
				{
					item.iReduceHP[j] = this.ParseInt(array[num++]);
				}
				for (int k = 0; k < 10; k++)
				{
					item.iReduceMP[k] = this.ParseInt(array[num++]);
				}
				for (int l = 0; l < 6; l++)
				{
					item.iSkillStatusHP[l] = this.ParseInt(array[num++]);
				}
				for (int m = 0; m < 6; m++)
				{
					item.iSkillStatusMP[m] = this.ParseInt(array[num++]);
				}
				for (int n = 0; n < 60; n++)
				{
					item.cbStatus[n] = this.ParseInt(array[num++]);
				}
				betterList.Add(item);
			}
		}
		this.m_FightSave = betterList.ToArray();
		Debug.LogError("done LoadScript: " + szFileName);
	}

	private void SaveScriptsLZMA()
	{
		// Each struct is serialised to bytes and compressed separately, so each block can be
		// decoded on its own when read back.
		byte[] bytes = CLZMA.Compress(Converter.Struct2Bytes<CMD_G_MonsterInfo>(this.m_LeftUnits), string.Empty, null);
		byte[] bytes2 = CLZMA.Compress(Converter.Struct2Bytes<CMD_G_MonsterInfo>(this.m_RightUnits), string.Empty, null);
		byte[] bytes3 = CLZMA.Compress(Converter.Structs2Bytes<CMD_G_FightingSave>(this.m_FightSave), string.Empty, null);
		BinaryWriter binaryWriter = new BinaryWriter(File.Open(this.m_szPath + "battle_script.bytes", FileMode.OpenOrCreate));
		// Every block is preceded by its Int32 length in the order left, right, fight records;
		// LoadScriptsLZMA reads them back in that same order.
		binaryWriter.Write(bytes.Length);
		binaryWriter.Write(bytes);
		binaryWriter.Write(bytes2.Length);
		binaryWriter.Write(bytes2);
		binaryWriter.Write(bytes3.Length);
		binaryWriter.Write(bytes3);
		binaryWriter.Close();
	}

	private void LoadScriptsLZMA()
	{
		BinaryReader binaryReader = new BinaryReader(File.Open(this.m_szPath + "battle_script.bytes", FileMode.Open));
		// Reads each length first, then exactly that many bytes, so the three blocks must stay in
		// the order SaveScriptsLZMA wrote them.
		int srcSize = binaryReader.ReadInt32();
		this.m_LeftUnits = Converter.Bytes2Struct<CMD_G_MonsterInfo>(CLZMA.Decompress(binaryReader.ReadBytes(srcSize), string.Empty, null));
		srcSize = binaryReader.ReadInt32();
		this.m_RightUnits = Converter.Bytes2Struct<CMD_G_MonsterInfo>(CLZMA.Decompress(binaryReader.ReadBytes(srcSize), string.Empty, null));
		srcSize = binaryReader.ReadInt32();
		this.m_FightSave = Converter.Bytes2Structs<CMD_G_FightingSave>(CLZMA.Decompress(binaryReader.ReadBytes(srcSize), string.Empty, null), 0);
		binaryReader.Close();
	}

	public void LoadScript()
	{
		this.m_szPath = Application.persistentDataPath + "/config_bs/";
		this.CheckExistenceLZMA(false);
		this.LoadScriptsLZMA();
	}
}
