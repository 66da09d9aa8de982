/*
 * Builds a fixed table that links request message keys to the reply keys that can follow them.
 * Each entry maps one NetKey, a main ID and sub ID pair made by MakeValue, to a list of outcome
 * groups, and each group is itself a list of keys marked by region as success or failed. The
 * static constructor fills the table once before first use. The two MakeValue overloads let
 * entries be written with CMD_GAME values or with raw unsigned numbers.
 */
using System;
using System.Collections.Generic;

internal class CmdGameMsg
{
    /// <summary>
    /// The key is the request pair, and the value holds alternative outcome groups. A group can
    /// hold several keys, as the enter_env success group holds three. Groups are not in a fixed
    /// success-then-failed order: the tower pass and raids entries list failed first.
    /// </summary>
    public static readonly Dictionary<NetKey, List<List<NetKey>>> CmdMap;

    static CmdGameMsg()
    {
        // The collection initializer adds entries through Dictionary.Add, so two entries whose
        // keys compare equal under NetKey's equality would throw inside this static constructor.
        CmdMap = new Dictionary<NetKey, List<List<NetKey>>>()
        {
            #region enter_env
            {
            MakeValue(CMD_GAME.MAIN_G_ENTER_ENV, 0),
            new List<List<NetKey>>(){
                #region success
                new List<NetKey>(){
                    // These three keys form one group in this order: sign info, master info, enter
                    // finish. The request key above uses 0 as its sub ID.
                    MakeValue(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_SIGN_INFO),
                    MakeValue(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_MASTER_INFO),
                    MakeValue(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ENTER_FINISH),
                },
                #endregion
                #region failed
                new List<NetKey>(){
                    MakeValue(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ENTER_FAIL),
                }
                #endregion
            }
            },
            #endregion
            #region dup_event_enter
            {
            MakeValue(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_ENTER_SCENE),
            new List<List<NetKey>>(){
                #region success
                new List<NetKey>(){
                    // The same fighting reward key is also the PvP entry's success group, and the
                    // fighting error key appears in both entries' failed groups.
                    MakeValue(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_REWARD),
                },
                #endregion
                #region failed
                new List<NetKey>(){
                    MakeValue(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_ERROR),
                },
                new List<NetKey>(){
                    MakeValue(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_SCENE_ERROR),
                },
                #endregion
            }
            },
            #endregion
            #region pvp_event
            {
            MakeValue(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_FIGHTING),
            new List<List<NetKey>>(){
                #region success
                new List<NetKey>(){
                    MakeValue(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_REWARD),
                },
                #endregion
                #region failed
                new List<NetKey>(){
                    MakeValue(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_ERROR),
                },
                new List<NetKey>(){
                    MakeValue(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_ERROR_INFO),
                },
                #endregion
            }
            },
            #endregion
            #region element_tower_fight
            {
            MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_APPLY),
            new List<List<NetKey>>(){
                #region success
                new List<NetKey>(){
                    // This entry has two separate success groups: one holds a fighting event key
                    // and one holds the tower occupy success key.
                    MakeValue(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_TOWER_CP_PASS_PVP),
                },
                new List<NetKey>(){
                    MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_SUC),
                },
                #endregion
                #region failed
                new List<NetKey>(){
                    MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_LOSE),
                },
                #endregion
            }
            },
            #endregion
            #region element_tower_pass
            {
            MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_APPLY),
            new List<List<NetKey>>(){
                #region failed
                new List<NetKey>(){
                    MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_APPLY_FAIL),
                },
                #endregion
                #region success
                new List<NetKey>(){
                    MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_SUC),
                },
                #endregion
            }
            },
            #endregion
            #region element_tower_raids
            {
            MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_RAIDS),
            new List<List<NetKey>>(){
                #region failed
                new List<NetKey>(){
                    MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_RAIDS_FAIL),
                },
                #endregion
                #region success
                new List<NetKey>(){
                    MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_RAIDS_SUC),
                },
                #endregion
            }
            },
            #endregion
            #region gt_youxuan
            {
            MakeValue(20001, 51),
            new List<List<NetKey>>(){
                #region success
                new List<NetKey>(){
                    // This entry is written with raw numbers through the UInt32 overload instead
                    // of CMD_GAME names. Reply sub IDs 58 and 57 sit under the same main ID as the
                    // request.
                    MakeValue(20001,58),
                },
                #endregion
                #region failed
                new List<NetKey>(){
                    MakeValue(20001,57),
                },
                #endregion
            }
            },
            #endregion

        };
    }
    /// <summary>
    /// Wraps the pair into a new NetKey, main first and then sub.
    /// </summary>
    public static NetKey MakeValue(UInt32 a, UInt32 b)
    {
        return new NetKey(a, b);
    }
    /// <summary>
    /// Casts both enum values to UInt32 and delegates, so both overloads produce the same key for
    /// the same numbers.
    /// </summary>
    public static NetKey MakeValue(CMD_GAME a, CMD_GAME b)
    {
        return MakeValue((UInt32)a, (UInt32)b);
    }
}
