/*
 * Keeps client-side data in slots keyed by an int data ID. A slot holds either a single object or
 * a Dictionary<long, ValueType> of per-key values, and each key in that dictionary is stored and
 * timed on its own. When timing is on, every value-type value is boxed inside a TimingData
 * together with Time.time at the moment of writing. The getters unwrap it, and IsDataValid
 * compares that stamp with the valid time. Reference-type values, including the per-key
 * dictionaries, are never wrapped. The generic GetData/tryGetData helpers read through the two
 * indexers, and the static Status helpers treat an int as a set of 32 bit flags.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

//=======================================================================
//			ClientData: 具有时效性 ; 有引用计数 ; 有无效标记 ; 作用域 ; 等等
//=======================================================================
public class ClientData
{
    /// <summary>
    /// Stored in place of a value-type value in timing mode: time is Time.time at the write, data
    /// is the caller's value.
    /// </summary>
    struct TimingData
    {
        public float time;
        public System.ValueType data;
    }

	//===============================================
    // timing --- true: 支持数据时效性; false: 一次性数据
	//===============================================
    protected ClientData(bool timing, float validTime)
    {
        // Fixed for the life of the instance; the getters cast to TimingData only when mTiming is
        // true, so it must match how values were stored.
        mTiming = timing;
        mValidTime = validTime;
    }
    private bool mTiming;
    private float mValidTime;
	//=================== DATA  +++++ ================
	private Dictionary<int/*dataID*/, object/*long or long-valType*/> mDictData = new Dictionary<int, object>();
	// long key: userID / SlotIndex / ..., 以 key-val 方式存储数据，每个 key 值有效时间独立
	//   <key, valType>, valType=valObj or valTypeByTime
	// long dataID: Player or Players or ...；处理时转换为 valTypeByTime
	//   <dataID, valTypeByTime> or <object>
	//=================== DATA  ----- ================
    //++++++++++++++++++++++++++++ ####################### ++++++++++++++++++++++++++++
    public object this[int index]
    {
        // A missing slot leaves ret null, so the getter returns null instead of throwing.
        get
        {
            object ret = null;
            if (!mDictData.TryGetValue(index, out ret))
            { }

            // In timing mode every value-type entry was wrapped by the setter, so it is unwrapped
            // here; reference values such as a per-key dictionary come back unchanged.
            if (ret != null && (ret as ValueType) != null && mTiming)
                return ((TimingData)ret).data;

            return ret;
        }

        // Writing null only removes the slot; otherwise the old entry is removed first so that Add
        // never meets a duplicate key.
        set
        {
            // 先删除旧值
            mDictData.Remove(index);

            if (value != null)
            {
                // Only value types get a timestamp; an object such as a list or array is stored as
                // is and is always treated as valid.
                ValueType val = value as ValueType;

                // 再设置新值
                mDictData.Add(index, mTiming && val != null
                            ? new TimingData { time = Time.time, data = val }
                            : value
                            );
            }
        }
    }
    //------------------------------ ******************** ------------------------------
    public System.ValueType this[int index, long key]
    {
        // Returns null when either the slot or the key is missing.
        get
        {
            // 1. 先查找 dataID 对应的 dictionary<key,data> 字典
            Dictionary<long, System.ValueType> dictData = this[index] as Dictionary<long, System.ValueType>;

            // 2. 再通过 key 和 字典，获取最终值
            System.ValueType ret = null;
            if (dictData != null)
                dictData.TryGetValue(key, out ret);  // 存储时已处理了 ValueType

            // 3. 判断是否有效
            if (ret != null && mTiming)
                return ((TimingData)ret).data;

            return ret;
        }

        // On the first write for a data ID this creates the per-key dictionary, then replaces the
        // key's value; writing null removes the key but leaves the dictionary in place, possibly
        // empty.
        set
        {
            // 1. 先查找 dataID 对应的 dictionary<key,data> 字典
            object objTmp;
            Dictionary<long, System.ValueType> dictData = null;
            if (mDictData.TryGetValue(index, out objTmp))
                dictData = objTmp as Dictionary<long, System.ValueType>;
            if (dictData == null) // 如果字典尚未建立，则先建立
            {
                dictData = new Dictionary<long, System.ValueType>();
                mDictData.Add(index, dictData);
            }

            // 2. 再在 字典 中设置 key-data 值
            dictData.Remove(key); // 先删除旧值
            if (value != null) // 再设置新值
            {
                dictData.Add(key,
                    mTiming 
                    ? new TimingData { time = Time.time, data = value }
                    : value);
            }
        }
    }
    //++++++++++++++++++++++++++++ ####################### ++++++++++++++++++++++++++++
    public bool tryGetData<T>(int dataID, out T Value) where T : struct
    {
        // The (T) unboxing needs the stored value to be exactly a boxed T, or it throws
        // InvalidCastException; a missing slot gives default(T) and false.
        object objVal = this[dataID];
        if (objVal == null)
            Value = new T();
        else
            Value = (T)objVal;

        return objVal != null;
    }
	public bool tryGetData<T>(int dataID, long key, out T Value) where T : struct
	{
		object objVal = this[dataID, key];
		if( objVal == null )
			Value = new T();
		else
			Value = (T)objVal;
		
		return objVal != null;
	}

    /// <summary>
    /// Returns the first top-level value of type T met while enumerating the slots, unwrapping
    /// TimingData in timing mode, or default(T) if none is found; per-key dictionaries are not
    /// searched and validity is not checked.
    /// </summary>
    public T GetData<T>() where T : struct
    {
        foreach (object val in mDictData.Values)
        {
            if (val is T)
                return (T)val;
            if (mTiming && val is TimingData && ((TimingData)val).data is T)
                return (T)((TimingData)val).data;
        }
        return new T();
    }

    public T GetData<T>(int dataID) where T : struct
    {
        // Missing data yields default(T), which cannot be told apart from a stored zero value;
        // tryGetData reports the difference.
        T ret;
        tryGetData<T>(dataID, out ret);
        return ret;
    }
	public T GetData<T>(int dataID, long key) where T : struct
	{
		T ret;
        tryGetData<T>(dataID, key, out ret);
		return ret;
	}

    /// <summary>
    /// When the slot holds no dictionary, a new empty one is returned without being stored, so
    /// adding to it does not change this instance.
    /// </summary>
    public Dictionary<long, System.ValueType> GetDict(int dataID)
    {
        Dictionary<long, System.ValueType> dictData = this[dataID] as Dictionary<long, System.ValueType>;

        if (dictData == null)
            dictData = new Dictionary<long, System.ValueType>();

        return dictData;
    }

    // dataID 为 long 的重载 (MConst.PtrID)
    public object this[long index] { get { return this[(int)index]; } set { this[(int)index] = value; } }
    public System.ValueType this[long index, long key] { get { return this[(int)index, key]; } set { this[(int)index, key] = value; } }
    public T GetData<T>(long dataID) where T : struct { return GetData<T>((int)dataID); }
    public T GetData<T>(long dataID, long key) where T : struct { return GetData<T>((int)dataID, key); }
    public Dictionary<long, System.ValueType> GetDict(long dataID) { return GetDict((int)dataID); }

	//--------------------------------------
	//========== ___allData___ necessary ===========
    public bool IsDataValid(int dataID)
    {
        bool valid = true;

        object objVal;
        // Missing data, non-timing instances and unwrapped reference values all count as valid.
        // Example: with validTime 600, a value written at time 100 stays valid while Time.time is
        // below 700.
        if( mTiming && mDictData.TryGetValue( dataID, out objVal ) && objVal is TimingData)
        {
            TimingData data = (TimingData)objVal;
            valid = data.time + this.mValidTime > Time.time;
        }

        return valid;
    }
	public bool IsDataValid(int dataID, long key)
	{
		bool valid = true;

		object objVal;
		if( mTiming && mDictData.TryGetValue( dataID, out objVal ) )
		{
			Dictionary<long,System.ValueType> dictData = objVal as Dictionary<long,System.ValueType>;
			System.ValueType val;
			// Only a key that exists is checked against its own timestamp; an absent key counts as
			// valid.
			if( dictData != null && dictData.TryGetValue( key, out val ) && val != null)
			{
				TimingData data = (TimingData)val;
				valid = data.time + this.mValidTime > Time.time;
			}
		}

		return valid;
	}

    public bool hasData(int dataID)
	{
		bool valid = true;
		
		object objVal = this[dataID];
        Dictionary<long, System.ValueType> dictData = objVal as Dictionary<long, System.ValueType>;
        // False for a missing slot or a per-key dictionary with no entries; any other stored value
        // counts as present.
        if(objVal == null || (dictData != null && dictData.Count == 0))
		{
            valid = false;
		}
		
		return valid;
	}

    public bool hasData(int dataID, long key)
    {
        return this[dataID, key] != null;
    }

    public delegate void EachKeyValue(long key, System.ValueType val, int index);
    /// <summary>
    /// Calls fnKeyValue once for each entry in the data ID's dictionary, with a running index
    /// starting at 0. Nothing happens if the callback is null or the slot holds no dictionary.
    /// </summary>
    public void Handle(int dataID, EachKeyValue fnKeyValue)
    {
        if (fnKeyValue != null)
        {
            Dictionary<long, System.ValueType> dictData = this[dataID] as Dictionary<long, System.ValueType>;

            if (dictData != null)
            {
                int iIndex = 0;

                foreach (var pair in dictData)
                {
                    fnKeyValue(pair.Key, pair.Value, iIndex++);
                }
            }
        }
    }

    //------------ status ------------
    public enum TeamStatus      // 战队成员 iStatus
    {
        Online = 1,             // 在线
    }

    public enum ClanStatus      // 战队成员 iStatus
    {
        IsOnDoorGuard = 2,      // 护法
    }

    public enum PlayerStatus    // CMD_G_PlayerData.iF_Status
    {
        HasInvited = 2,         // 已邀请加入战队 (PlayerData.FLAG_INVITE)
    }

    public static void SetStatus(int flag, ref int iStatus)
    {
        // flag & 31 keeps the shift in 0..31; for example flag 2 ORs in the bit with value 4, and
        // UnsetStatus clears that same bit.
        iStatus = (iStatus | (1 << (flag & 31)));
    }

    public static void UnsetStatus(int flag, ref int iStatus)
    {
        iStatus = (iStatus & ~(1 << (flag & 31)));
    }

    public static bool GetStatus(int flag, int iStatus)
    {
        // Tests the bit 1 << flag; flag 2 checks the value 4 that SetStatus(2, ...) sets.
        return (iStatus & (1 << flag)) != 0;
    }
}
