/*
 * Replays the finished battle on click. A PVP battle is switched to Watch, the parent panel is
 * destroyed and the Battle scene reloaded, and the replay flag lets BtBackToTown allow ending at
 * once.
 */
using UnityEngine;

public class BtReplayBattle : MonoBehaviour
{	
	void OnClick()
    {
        switch( BattleMain.m_BattleType)
        {
            case BattleMain.BattleType.PVP:
                {
                    BattleMain.m_BattleType = BattleMain.BattleType.Watch;
                }
                break;
            case BattleMain.BattleType.Event:
                {
                    
                }
                break;
            case BattleMain.BattleType.Duplicate:
                {
                   
                }
                break;
            default:
                break;
        }
        Destroy(this.transform.parent.gameObject);
        Application.LoadLevel("Battle");
        BtBackToTown.m_bReplay = true;
    }
}
