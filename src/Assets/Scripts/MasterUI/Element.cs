/// <summary>
/// 纹章 (元素)
/// </summary>
public class Element
{
	public enum TYPE
	{
		TYPE_NUM = 6,				//每个单位的纹章槽数
	}
}
