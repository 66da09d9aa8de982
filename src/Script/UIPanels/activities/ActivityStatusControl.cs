/*
 * Holds an activity's status and a countdown measured on Unity's real time since startup; closing
 * with END_TIME_FLAG stores the status as waiting.
 */
using UnityEngine;

//活动状态
public class ActivityStatusControl
{
	public enum E_Status
	{
		eWeit,
		eOpen,
		eClose,
	}

	public const int END_TIME_FLAG = -1;

	long m_iSaveTime;
	long m_iLeftTime;
	E_Status m_eStatus = E_Status.eClose;

	public E_Status GetStatus()
	{
		return m_eStatus;
	}

	/// <summary>
	/// Subtracts the whole seconds elapsed since SetStatus: 60 set at 100s reads 30 at 130s, and
	/// the result goes negative after zero.
	/// </summary>
	public long GetLeftTime()
	{
		return m_iLeftTime - ( (long)Time.realtimeSinceStartup - m_iSaveTime );
	}

	public void SetStatus( E_Status eStatus, long iLeftTime )
	{
		m_iSaveTime = (long)Time.realtimeSinceStartup;
		m_iLeftTime = iLeftTime;

		if ( eStatus == E_Status.eClose && iLeftTime == END_TIME_FLAG )
		{
			m_eStatus = E_Status.eWeit;
		}
		else
		{
			m_eStatus = eStatus;
		}

	}
}
