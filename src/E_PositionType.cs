// 运动所改的坐标：本地坐标
public enum E_PositionType
{
	/// <summary>
	/// Local coordinates; Update writes transform.localPosition.
	/// </summary>
	eLocal,
}
