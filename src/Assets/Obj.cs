/// <summary>
/// 显示一份数据的界面元素: Init 时记下数据
/// </summary>
public class Obj<T> : BaseObj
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

	//格子放入数据时按数据类型初始化
	public override void Init(System.ValueType data)
	{
		base.Init(data);
		// Unboxes the value into T; a value of another type throws InvalidCastException.
		Init((T)(object)data);
	}
}
