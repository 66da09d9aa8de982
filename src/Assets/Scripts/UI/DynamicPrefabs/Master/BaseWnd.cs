using UnityEngine;

/// <summary>
/// 窗口的基类: 创建时收到参数 (Ready), 打开 (OnOpen) 时用它初始化显示, 关闭 (OnClose) 时销毁
/// </summary>
public class BaseWnd : MonoBehaviour
{
	private Transform mTrans;
	protected object mParam;

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null) mTrans = transform;
			return mTrans;
		}
	}

	// AssetBundleLoader.AddChild 创建窗口后发来的参数
	void Ready(object param)
	{
		mParam = param;
	}

	/// 打开音效, 子类按需要重写
	protected virtual void OnOpenSound()
	{
	}

	/// 关闭音效, 子类按需要重写
	protected virtual void OnCloseSound()
	{
	}

	protected virtual void OnOpen()
	{
		OnOpenSound();
		InitDisplay(mParam);
	}

	protected virtual void InitDisplay(object obj)
	{
	}

	protected virtual void OnClose()
	{
		Destroy(gameObject);
	}
}
