/// <summary>
/// Holds int constants: two scene IDs and a trusteeship time for duplicates, plus three talent
/// status codes from 0 to 2.
/// </summary>
public class CMD_DUPLICATE
{
    // 世界场景ID
    public const int WORLD_SCENE = 6;
    // 副本剧情场景ID
    public const int SCENARIO = 40;
    // 托管时间
    public const int TRUSTEESHIP_TIME = 300;
}

public class TALENT_STATUS
{
    // 已激活
    public const int TALENT_ACTIVATED = 0;
    // 可激活
    public const int TALENT_ACTIVATABLE = 1;
    // 未激活
    public const int TALENT_UNACTIVED = 2;
}
