// 图片状态（SpriteState.SetObjState 的参数；现在每种状态都置灰）
public enum E_SpriteStateType
{
}
