/*
 * Handles the button that leaves a finished battle: it clears multiplayer battle data, then picks
 * the next scene from the battle type. PVP and Watch go to Town and, outside multiplayer battles,
 * flag the PVP window to reopen. Duplicate and Replay go to Town only when the town is open and
 * CheckDuplicateTask returns false; otherwise they start the duplicate scenario. Every path clears
 * the replay flag.
 */
using UnityEngine;

public class BtBackToDuplicate : MonoBehaviour
{	
	void OnClick()
    {
        BattleMultiplayer.ClearData();

        Debug.Log("[Dungone] >> BattleType: " + BattleMain.m_BattleType + ", Town: " + DuplicateData.mTownOpen);
        switch( BattleMain.m_BattleType )
        {
            case BattleMain.BattleType.PVP:
            case BattleMain.BattleType.Watch:
                Loading.LoadLevel("Town");
                if (!BattleMain.m_bMultiplayerBattle)
                {
                    BtPvp.m_bReopenWndPvp = true;
                }
                break;
            case BattleMain.BattleType.Event:
                Loading.LoadLevel("Town");
                break;
            case BattleMain.BattleType.Duplicate:
            case BattleMain.BattleType.Replay:
                if (DuplicateData.mTownOpen && false == DuplicateScenario.CheckDuplicateTask())
                {
                    Loading.LoadLevel("Town");
                }
                else
                {
                    DuplicateScenario.Create();
                }
                break;
            default:
                Loading.LoadLevel("Town");
                break;
        }
        BtBackToTown.m_bReplay = false;
    }
}
