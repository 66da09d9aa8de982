/// <summary>
/// 异步载入完成的回调 (如建筑贴图载入后得到 UIAtlas)
/// </summary>
public delegate void CallBackFun(object obj);
