/*
 * The entry keeps only where its data lives; getData looks it up on each call.
 */
using UnityEngine;

/// <summary>
/// 列表条目: 只记住数据在 ClientData 中的位置, 用时再取
/// </summary>
public class ClientEntry<T> : Unit where T : struct
{
	ClientData mClient;
	MessageType mType;
	long mKey;

	public void Init(ClientData client, MessageType type, long key)
	{
		mClient = client;
		mType = type;
		mKey = key;
	}

	public T getData()
	{
		// Before Init, a default T is returned.
		if (mClient == null)
			return new T();

		return mClient.GetData<T>((int)mType, mKey);
	}
}
