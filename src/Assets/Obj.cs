/// <summary>
/// 显示一份数据的界面元素: Init 时记下数据
/// </summary>
public class Obj<T> : Unit
{
	protected T mData;

	public T Data
	{
		get { return mData; }
	}

	public virtual void Init(T data)
	{
		mData = data;
	}
}
