/*
 * Puts the button that ends battle viewing behind a countdown of TIME_MAX seconds. Start skips the
 * wait for replays, when VIPMain allows it, or in Watch battles. Otherwise Update counts down and
 * unlocks once the time runs out or the battle reaches BattleEnd. A click before then shows a
 * toast with the remaining seconds instead of calling UserEndBattle.
 */
using UnityEngine;

public class BtBackToTown : MonoBehaviour
{
    public const int TIME_MAX = 10;

    public Number   m_numTime = null;
    public GameObject m_spCheck = null;
    private float   m_fLeftTime = 0;
    private bool    m_bCanCheck = false;
    public static bool m_bReplay = false;

    void Start()
    {
        m_fLeftTime = TIME_MAX;
        if( m_bReplay || VIPMain.CanCheckRetNow() || BattleMain.BattleType.Watch == BattleMain.m_BattleType )
        {
            m_bCanCheck = true;
            m_numTime.gameObject.SetActive( false );
        }
        else
        {
            m_bCanCheck = false;
            m_spCheck.SetActive( false );
        }
    }

    void Update()
    {
        if( !m_bCanCheck && m_fLeftTime > 0 && BattleMain.ActionState.BattleEnd != BattleMain.GetActionState )
        {
            m_fLeftTime -= Time.deltaTime;
            // Shows whole seconds rounded up, so 3.4 seconds left displays 4.
            m_numTime.SetValue( ((int)m_fLeftTime + 1).ToString() );
        }else
        {
            m_numTime.gameObject.SetActive( false );
            m_spCheck.SetActive( true );
            m_bCanCheck = true;
        }
    }
	
    void OnClick()
    {
        Debug.Log("click battle end button");
        if(m_bCanCheck)
        {
            GameObject.Find("BattleMain").GetComponent<BattleMain>().UserEndBattle();
        }else
        {
            Toast.ShowForce("   [ff0000]" + ((int)(m_fLeftTime + 1) ) + "[-]秒后可查看\nVIP可以直接查看");
        }
    }
}
