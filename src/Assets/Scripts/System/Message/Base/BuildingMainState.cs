public enum BuildingMainState {
    /// <summary>
    /// 空闲状态
    /// </summary>
    eFree = 0,
    /// <summary>
    /// eIdle is an alias for eFree, both 0, so a switch cannot list both as cases.
    /// </summary>
    eIdle = eFree,
    /// <summary>
    /// 可收获状态
    /// </summary>
    eHavest = 1,
    /// <summary>
    /// 收获过
    /// </summary>
    eHavested = 2,
    /// <summary>
    /// 升级中
    /// </summary>
    eUpGrading = 3,
    /// <summary>
    /// 升级结束
    /// </summary>
    eUpGraded = 4,
    /// <summary>
    /// 有剧情
    /// </summary>
    eEvent = 5,
    /// <summary>
    /// 剧情结束
    /// </summary>
    eEvented = 6,
    /// <summary>
    /// 剧情超时
    /// </summary>
    eEventTimeOut = 7,
    /// <summary>
    /// 建造中
    /// </summary>
    eProducting = 8,
    /// <summary>
    /// 建造完毕
    /// </summary>
    eProducted = 9,

};
