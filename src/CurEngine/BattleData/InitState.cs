/*
 * Counts outstanding initialization work for each battle state and name, so that callers can poll
 * for completion. AddInit registers a state and adds to a name's expected total, SetFinishNum adds
 * completed work, and the IsInitFinish overloads report on one name, one state or all states.
 * States and names that were never registered count as finished.
 */
using System.Collections.Generic;

public class InitState
{
    public struct InitData
    {
        public string name;
        public int totalNum;
        public int curNum;
        public InitData(string initName, int num)
        {
            name = initName;
            totalNum = num;
            curNum = 0;
        }
    }

    /// <summary>
    /// Counters per state and per name. InitData is a struct, so AddInit and SetFinishNum read an
    /// entry, change the copy and write it back.
    /// </summary>
    public Dictionary<BattleInitState, Dictionary<string, InitData> > m_InitStateMap = new Dictionary<BattleInitState, Dictionary<string, InitData>>();

    /// <summary>
    /// The state is registered even with no name or a zero num, and IsInitFinish then reports that
    /// state finished. A repeated name adds to its total, so adding 2 then 3 expects 5.
    /// </summary>
    public void AddInit(BattleInitState state, string initName = null, int num = 1)
    {
        if (!m_InitStateMap.ContainsKey(state))
        {
            m_InitStateMap.Add(state, new Dictionary<string, InitData>());
        }
        if ( null == initName || 0 == num)
        {
            return;
        }
        if (!m_InitStateMap[state].ContainsKey(initName))
        {
            InitData data = new InitData(initName, num);
            m_InitStateMap[state].Add(initName, data);
        }
        else
        {
            InitData data = m_InitStateMap[state][initName];
            data.totalNum += num;
            m_InitStateMap[state][initName] = data;
        }
        
    }

    public void SetFinishNum(BattleInitState state, string initName, int finishNum = 1)
    {
        if (m_InitStateMap.ContainsKey(state))
        {
            if (m_InitStateMap[state].ContainsKey(initName))
            {
                InitData data = m_InitStateMap[state][initName];
                data.curNum += finishNum;
                m_InitStateMap[state][initName] = data;
                // Finishing more than expected only logs an error; the count stays above the
                // total, which the per-state check treats as unfinished.
                if (data.curNum > data.totalNum)
                {
                    UnityEngine.Debug.LogError("init error?? state=" + state + ", initName =" + initName + ", curnum=" + data.curNum+ ",maxnum="+data.totalNum);
                }
            }
            else
            {
                UnityEngine.Debug.LogError("not find: " + state + ", name" + initName);
            }
        }
        else
        {
            UnityEngine.Debug.LogError("not find: " + state + ", name" + initName);
        }
    }

    public void Remove(BattleInitState state)
    {
        if (m_InitStateMap.ContainsKey(state))
        {
            m_InitStateMap.Remove(state);
        }
    }

    //清除状态
    public void Clear()
    {
        if (null != m_InitStateMap)
        {
            m_InitStateMap.Clear();
        }
    }

    /// <summary>
    /// Finished once curNum reaches totalNum; a count above the total also passes here.
    /// </summary>
    public bool IsInitFinish(BattleInitState state, string name)
    {
        if( !m_InitStateMap.ContainsKey( state ) )
        {
            return true;
        }
        if (!m_InitStateMap[state].ContainsKey(name))
        {
            return true;
        }
        if (m_InitStateMap[state][name].curNum < m_InitStateMap[state][name].totalNum)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Requires every name's count to equal its total exactly, so unlike the per-name check, an
    /// overcount keeps the state unfinished.
    /// </summary>
    public bool IsInitFinish(BattleInitState state)
    {
        if (!m_InitStateMap.ContainsKey(state))
        {
            return true;
        }
        foreach (KeyValuePair<string, InitData> kv in m_InitStateMap[state])
        {
            if (kv.Value.curNum != kv.Value.totalNum)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True when every registered state passes the per-state check; an empty map counts as
    /// finished.
    /// </summary>
    public bool IsInitFinish()
    {
        foreach (KeyValuePair<BattleInitState, Dictionary<string, InitData>> kv in m_InitStateMap)
        {
            if (!IsInitFinish(kv.Key))
            {
                return false;
            }
        }
        return true;
    }
};
