/// <summary>
/// 寻路时地图点的代价与父点 (F = G + H)
/// </summary>
public class MapNode
{
	public int iID;
	public int iF;
	public int iG;
	public int iH;
	public int iParentID;
}
