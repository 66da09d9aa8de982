/*
 * Holds one pet's state, taken from server data or set by local actions. A hatching or training
 * countdown is stored as the seconds left plus the realtime clock at the moment it was set.
 * GetLeftTime derives the remaining time from these two values, so nothing needs updating per
 * frame. All four attribute totals grow linearly with grade.
 */
using UnityEngine;

/// <summary>
/// 一只宠物的数据: 名字, 等级, 经验, 状态 (空闲/孵化中/训练中) 和剩余时间, 出战, 品质, 饱食度
/// </summary>
public class PetBaseInfo
{
	public const int STATE_IDLE = 0;		// 空闲
	public const int STATE_BORN = 1;		// 孵化中
	public const int STATE_TRAIN = 2;		// 训练中

	const int ATTR_PER_GRADE = 2;			// 每级每项属性的点数 (按品质系数加到领主身上)

	public int iIndex;
	public int iPetID;
	public string strName = string.Empty;
	public int iGrade;
	public int iXp;
	public int iBaseState;					// STATE_*
	public int iFightState;					// 1 出战
	public int iAptitude;					// 品质
	public int iHunger;						// 饱食度

	int m_iLeftTime;						// 状态的剩余时间 (秒)
	float m_fSaveTime;

	/// <summary>服务器的宠物数据</summary>
	public void Born(CMD_G_PetInfo info)
	{
		iIndex = info.iIndex;
		iPetID = info.iPetID;
		strName = Converter.Bytes2String(info.cName);
		iFightState = info.iFight;
		SetGradeXp(info.iGrade, info.iXp);
		SetBaseState(info.iStatus, info.iLastTime);
	}

	/// <summary>开始孵化</summary>
	public void Born(ref CMD_G_PetBornSuc data, int iBornTime)
	{
		iIndex = data.iIndex;
		// A freshly hatched pet starts at grade 1 with 0 xp; fields not set here keep their
		// values.
		SetGradeXp(1, 0);
		SetBaseState(STATE_BORN, iBornTime);
	}

	public void SetBaseState(int iState, int iTime)
	{
		iBaseState = iState;
		m_iLeftTime = iTime;
		// Realtime is unaffected by time scale, so the countdown follows wall time.
		m_fSaveTime = Time.realtimeSinceStartup;
	}

	/// <summary>孵化或训练的剩余时间</summary>
	public int GetLeftTime()
	{
		// For example, 600 s set and 125.7 s elapsed gives 600 - 125 = 475; the result never drops
		// below 0.
		return Mathf.Max(0, m_iLeftTime - (int)(Time.realtimeSinceStartup - m_fSaveTime));
	}

	public void SetGradeXp(int iNewGrade, int iNewXp)
	{
		iGrade = iNewGrade;
		iXp = iNewXp;
	}

	public void SetName(string strNewName)
	{
		strName = strNewName;
	}

	public void SetFightState(int iState)
	{
		iFightState = iState;
	}

	public void SetAptitude(int iQualify)
	{
		iAptitude = iQualify;
	}

	/// <summary>喂食后的饱食度</summary>
	public void SetPetFullDegress(int iFull)
	{
		iHunger = iFull;
	}

	/// <summary>饱食度随时间下降后的刷新</summary>
	public void SetPetFullDegressUpdate(int iFull)
	{
		iHunger = iFull;
	}

	public int GetPetType()
	{
		return iPetID;
	}

	public G_PetRare petRare
	{
		get
		{
			int iRare = iAptitude;
			G_PetRare rare = new G_PetRare();
			// Looks up the rarity row whose iRare equals this pet's quality.
			ScriptInfo.Find<G_PetRare>(r => r.iRare == iRare, ref rare);
			return rare;
		}
	}

	public int iTotalPower
	{
		// Grade 5 gives 10 points; the other three totals use the same formula.
		get { return iGrade * ATTR_PER_GRADE; }
	}

	public int iTotalAgile
	{
		get { return iGrade * ATTR_PER_GRADE; }
	}

	public int iTotalIntelligence
	{
		get { return iGrade * ATTR_PER_GRADE; }
	}

	public int iTotalSpirit
	{
		get { return iGrade * ATTR_PER_GRADE; }
	}
}
