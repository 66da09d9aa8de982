/// <summary>
/// Void callback delegate type taking one int argument named id.
/// </summary>
public delegate void BuildingFun(int id);
