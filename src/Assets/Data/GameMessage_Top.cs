using System.Runtime.InteropServices;

/// <summary>
/// Top Continuous Win
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TopContinuousWin
{
}

/// <summary>
/// Top Fighting Flag
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TopFightingFlag
{
}

/// <summary>
/// Top Fighting Power
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TopFightingPower
{
}

/// <summary>
/// Top Fighting Team
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TopFightingTeam
{
}

/// <summary>
/// Top Grade
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TopGrade
{
}

/// <summary>
/// Top Ranking
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TopRanking
{
}
