/*
 * Collects battle tuning constants: float timings and scales, effect IDs and frame rates. Being
 * const, each value is compiled into the code that reads it, so changing one needs those callers
 * rebuilt.
 */
using UnityEngine;

public class BattleDefines
{
    public const float BATTLE_START_WAIT_TIME = 1.0f;
    public const float BATTLE_START_STAGE_TIME = 1.0f;
    public const int FULL_MP_FX_ID = 3004;
    public const int COMBO_FX_ID = 4;
    public const float COMBO_TEXT_TIME = 2.0f;
    public const float SKILL_TEXT_START_TIME = 0.2f;
    public const float SKILL_TEXT_END_TIME = 1.0f;
    public const int UNIT_FPS = 11;
    public const int FX_FPS = 11;
    public const int SKILL_ICON_FPS = 5;
    public const float HIT_INFO_TIME = 0.5f;
    public const float CRITICAL_HIT_INFO_SIZE = 2.0f;
    public const float CRITICAL_HIT_INFO_INCREASE_TIME = 2.0f;
    public const float RESULT_WND_ANI_TIME = 0.5f;
}
