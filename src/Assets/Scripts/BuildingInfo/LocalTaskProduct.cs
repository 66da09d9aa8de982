/// <summary>
/// 任务指引用: 去哪个建筑生产哪种产品
/// </summary>
public class LocalTaskProduct
{
	public int iBID;			// 建筑ID
	public int iProductID;		// 产品ID
}
