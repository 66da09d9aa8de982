/// <summary>
/// 城市地图上连接两点的路
/// </summary>
public class EdgeData
{
	public int iA;
	public int iB;

	public EdgeData(int a, int b)
	{
		iA = a;
		iB = b;
	}
}
