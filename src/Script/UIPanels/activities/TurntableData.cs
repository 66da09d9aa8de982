/*
 * Keeps a static registry of turntables keyed by ID, each pairing the server's draw data with its
 * base config from ScriptInfo. Server updates create or replace entries, and each completed draw
 * raises the used-draw count. Remaining draws, draw costs and rewards are all derived from that
 * count, the base maximum and the VIP privilege. A capped text history of draw broadcasts is kept
 * alongside the registry.
 */
using UnityEngine;
using System.Collections.Generic;
using Com.Proto;


public class TurntableData
{
	public enum E_TurntableID
	{
		eNomal = 1,
		eSilver = 2,
		eGold = 3,
	}

	const int MAX_TURNTABLE_NUM = 3;
	const int MAX_REWARD_NUM = 8;

	/// <summary>
	/// Newline-separated broadcast lines, trimmed from the front once the text is longer than 10240
	/// characters.
	/// </summary>
	private static string m_strTurntableBroadcast = string.Empty;
	private static Dictionary<int, TurntableData> m_turntableList = new Dictionary<int, TurntableData>();
	private int m_iRewardIndex;
	CMD_G_TurntableInfo m_netData = new CMD_G_TurntableInfo();
	G_TurntableBase m_baseInfo = new G_TurntableBase();

	/// <summary>
	/// Returns the first turntable with draws left in dictionary iteration order, or null if none
	/// has any.
	/// </summary>
	public static TurntableData FindHasCountTurntable()
	{
		foreach ( TurntableData data in m_turntableList.Values )
		{
			if ( data.GetLeftTime() > 0 )
			{
				return data;
			}
		}

		return null;
	}

	public static TurntableData FindTurnTableByType( int iID )
	{
		int key = MakeKey( iID );
		return FindTurnTableByKey( key );
	}

	public static TurntableData FindTurnTableByKey( int iKey )
	{
		TurntableData data = null;

		if ( !m_turntableList.TryGetValue( iKey, out data ) )
		{

		}

		return data;
	}

	/// <summary>
	/// Scans IDs 1 to 3 and returns the first turntable with draws left, or else the last one that
	/// exists, or null. For example, normal with 0 left, silver missing and gold with 0 left
	/// returns gold.
	/// </summary>
	public static TurntableData FindActiveTurnTable()
	{
		TurntableData data = null;

		for ( int i = (int)E_TurntableID.eNomal; i <= (int)E_TurntableID.eGold; ++i )
		{
			TurntableData cur = FindTurnTableByType( i );

			if ( cur != null )
			{
				data = cur;
				if ( data.GetLeftTime() > 0 )
				{
					break;
				}
			}
		}

		return data;
	}

	/// <summary>
	/// Dictionary.Add throws on a repeated ID, so callers must check FindTurnTableByType first.
	/// </summary>
	public static TurntableData AddTurntable( CMD_G_TurntableInfo param )
	{
		TurntableData data = new TurntableData( param );
		int key = MakeKey( param.iTurntableID );
		m_turntableList.Add( key, data );
		return data;
	}

	/// <summary>
	/// The key is the turntable ID unchanged.
	/// </summary>
	private static int MakeKey( int iType )
	{
		return iType;
	}

	private TurntableData( CMD_G_TurntableInfo param )
	{
		SetNewData( param );
	}

	/// <summary>
	/// Builds a local turntable whose used count equals the base maximum plus the VIP draws, so
	/// GetLeftTime starts at zero.
	/// </summary>
	public TurntableData( E_TurntableID eID )
	{
		CMD_G_TurntableInfo param = new CMD_G_TurntableInfo();
		param.iTurntableID = (int)eID;
		SetNewData( param );
		m_netData.iCount = m_baseInfo.iCountMax + GetVIPTime();
	}

	/// <summary>
	/// Replaces the server data and reloads the base config for its ID; a failed config lookup only
	/// logs an error.
	/// </summary>
	public void SetNewData( CMD_G_TurntableInfo param )
	{
		m_netData = param;
		InitBaseInfo();
	}

	public CMD_G_TurntableInfo GetData()
	{
		return m_netData;
	}

	public G_TurntableBase GetBase()
	{
		return m_baseInfo;
	}

	public G_TurntableRelation GetRelation()
	{
		G_TurntableRelation relation = new G_TurntableRelation();

		if ( 0 == ScriptInfo.G_GetTurntableRelation( m_netData.iTurntableID, ref relation ) )
		{
			Debug.LogError( "error id = " + m_netData.iTurntableID );
		}

		return relation;
	}

	public G_NomalValue[] GetRewards()
	{
		return m_netData.reward;
	}

	/// <summary>
	/// An index past the end of the reward array logs an error and returns a default value.
	/// </summary>
	public G_NomalValue GetRewardByIndex( int iIndex )
	{
		if ( iIndex >= m_netData.reward.Length )
		{
			Debug.LogError( "error index = " + iIndex );
			return new G_NomalValue();
		}

		return m_netData.reward[ iIndex ];
	}

	void InitBaseInfo()
	{
		if ( 0 == ScriptInfo.G_GetTurntableBase( m_netData.iTurntableID, ref m_baseInfo ) )
		{
			Debug.LogError( "error type = " + m_netData.iTurntableID );
		}
	}

	/// <summary>
	/// Raises iCount, the number of draws used, by one, which lowers GetLeftTime by one, and stores
	/// the winning index that GetReward reads.
	/// </summary>
	public void ReduseTime( int iIndex )
	{
		m_iRewardIndex = iIndex;
		m_netData.iCount += 1;
	}

	public G_NomalValue GetReward()
	{
		return m_netData.reward[ m_iRewardIndex ];
	}

	public int GetBaseTime()
	{
		return m_baseInfo.iCountMax;
	}

	public int GetVIPTime()
	{
		return (int)VIPData.GetPrivilegeInfoByType( E_VIP_Define.VIP_PRIVILEGE_TURNTABLE );
	}

	/// <summary>
	/// With base 3, VIP 2 and 4 draws used, 1 draw is left; the result can be negative.
	/// </summary>
	public int GetLeftTime()
	{
		return GetBaseTime() + GetVIPTime() - m_netData.iCount;
	}

	public int GetTurntableType()
	{
		return MakeKey( m_netData.iTurntableID );
	}

	public int GetRewardIndex()
	{
		return m_iRewardIndex;
    }

    /// <summary>
    /// Each call drops at most one of the oldest lines, so the history can stay slightly above the
    /// cap.
    /// </summary>
    public static string AddBroadcast(CMD_G_TurntableBroadcast bd)
    {
        string str = DecodeBroadcast(bd);
        m_strTurntableBroadcast = m_strTurntableBroadcast + str +"\n";
        if (m_strTurntableBroadcast.Length > 1024 * 10)
        {
            m_strTurntableBroadcast = m_strTurntableBroadcast.Substring(m_strTurntableBroadcast.IndexOf('\n') + 1);
        }

        return str;
    }

    private static string DecodeBroadcast(CMD_G_TurntableBroadcast bd)
    {
        string szMaster = GlobalMethod.SetStringColor(Converter.RealTrim(bd.cNickName), "fc7f00");
        string szTurnary = GlobalMethod.SetStringColor("转盘", "fc7f00");
        string szreward = GlobalMethod.SetStringColor(DecodeReward(bd.reward), "ff20dc");
        string szret = szMaster + "通过" + szTurnary +GlobalMethod.SetStringColor("幸运地获得", "fee9a8")+ szreward;
        return szret;
    }

    /// <summary>
    /// Props take their name from the name table and items from ScriptInfo; a failed item lookup
    /// logs an error and uses the default name, and any other type yields a config-error text.
    /// </summary>
    private static string DecodeReward(G_NomalValue reward)
	{
		string strTemp;

		if ( reward.iType == (int)GameUtils.E_IRType.ETROP )
		{
			strTemp = PropItem.m_itemName[(E_PropItemType)reward.iID] + "x" + reward.iCount;
		}
		else if( reward.iType == (int)GameUtils.E_IRType.ETITEM )
		{
			G_ItemBase itembase = new G_ItemBase();

			if ( !ScriptInfo.GetItemBase( reward.iID, ref itembase ) )
			{
				Debug.LogError( "error item id = " + reward.iID );
			}

			strTemp = Converter.RealTrim( itembase.szName ) + "x" + reward.iCount;
		}
        else
        {
            strTemp = "错误的配置！";
        }

		return strTemp;
    }

    public static string GetBroadcast()
    {
        return m_strTurntableBroadcast;
    }

    /// <summary>
    /// Costs are for the next draw, so the draw number passed is iCount + 1, together with the base
    /// amount and its factor.
    /// </summary>
    public int GetDiamondCost()
    {
        return Com.Proto.ScriptMethod.G_GetTurntableDraw(m_baseInfo.iDiamod, m_baseInfo.iDiamodCF, m_netData.iCount + 1);
    }

    public int GetGoldCost()
    {
        return Com.Proto.ScriptMethod.G_GetTurntableDraw(m_baseInfo.iGold, m_baseInfo.iGoldCF, m_netData.iCount + 1);
    }

	/// <summary>
	/// Any nonzero iOpen counts as open.
	/// </summary>
	public bool GetActiveStatus()
	{
		if ( m_netData.iOpen == 0 )
			return false;

		return true;
	}
}
