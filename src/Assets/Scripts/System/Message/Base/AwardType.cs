/// <summary>
/// Values are explicit, so reordering members does not change them.
/// </summary>
public enum AwardType
{
    eMoney = 0,                    //金币
    eCivilization = 1,             //文明
    eFood = 2,                     //食物
    eProp = 3,                       //道具
    eXP = 4,                          //经验

}
