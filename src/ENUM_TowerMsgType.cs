
// 引导提示点击后进入的战斗类型 (GuidePrompt 的参数)
public enum ENUM_TowerMsgType
{
	TOWER,		//幻境塔
	ARENA,		//竞技场
}
