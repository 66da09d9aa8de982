/// <summary>
/// Award amounts of gold, civi, food and XP, plus two prop/count pairs.
/// </summary>
public struct AwardItemsInfo
{
    // 道具信息 用csv配表
    public int iGold;
    public int iCivi;
    public int iFood;
    public int iXp;

    //大乱斗道具
    public int iProp1;
    public int iPropNum1;
    public int iProp2;
    public int iPropNum2;
}
