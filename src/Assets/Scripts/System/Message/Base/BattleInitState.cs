/*
 * Numbered stages 0 to 10, from Normal to BulletHit.
 */
using UnityEngine;

public enum BattleInitState
{
    Normal = 0,
    BG = 1,
    LeftData = 2,
    RightData = 3,
    SceneData = 4,
    SkillEffect = 5,
    Move = 6,
    MoveBack = 7,
    SkillAction = 8,
    BulletMove = 9,
    BulletHit = 10,
}
