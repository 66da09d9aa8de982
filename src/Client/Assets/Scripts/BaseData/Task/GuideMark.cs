using UnityEngine;

/// <summary>
/// 引导箭头的标记
/// </summary>
public class GuideMark : MonoBehaviour
{
	//箭头的摆放方向
	public enum ArrowLayout
	{
		Hori,		//水平
		Vert,		//竖直
	}
}
