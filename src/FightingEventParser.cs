/*
 * Handles the fighting-event group: every handler switches the master to battle status, and the
 * boss-summon handler also passes the message to BattleMultiplayer and then loads the battle.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightingEventParser : EventParser {
    public FightingEventParser() { }

    public override CMD_GAME MainMessage { get { return CMD_GAME.MAIN_G_FIGHTING_EVENT; } }

    public override List<CMD_GAME> listSubMessages {
        get {
            var list = new List<CMD_GAME>();

            list.Add(CMD_GAME.SUB_G_FIGHTING_MASTER);
            list.Add(CMD_GAME.SUB_G_TEAMDUPLICATE_FIGHTING);
            list.Add(CMD_GAME.SUB_G_FT_SUMMON_BOSS);

            return list;
        }
    }

    void Start() {

    }

    void Update() {

    }

    void SUB_G_FIGHTING_MASTER(CMD_Net_Mes nm) {
        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
    }


    void SUB_G_TEAMDUPLICATE_FIGHTING(CMD_Net_Mes nm) {
        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
    }

    void SUB_G_FT_SUMMON_BOSS(CMD_Net_Mes nm) {
        // Status is set first, and the boss data is handed over before DuplicateMessage.LoadBattle
        // runs.
        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
        BattleMultiplayer.SetTeamBossPVE(nm);
        DuplicateMessage.LoadBattle();
    }
}
