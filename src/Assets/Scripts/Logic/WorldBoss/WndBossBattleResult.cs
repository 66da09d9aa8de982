/*
 * Shows the damage, experience and gold from a world boss battle reward in three labels.
 */
using UnityEngine;

public class WndBossBattleResult : MonoBehaviour
{
    public UILabel labelHurt;
    public UILabel labelExp;
    public UILabel labelGold;

    public WndBossBattleResult()
    {
    }

    private void Start()
    {
        // Pushes the window to z = -30 so it sits in front.
        transform.localPosition = new Vector3(0, 0, -30);
    }

    private void Update()
    {
    }

    public void InterfaceInit(CMD_G_WorldBossBattleReward wbr)
    {
        Debug.LogError(wbr.iHurt + ".." + wbr.iCurrentExp + ".." + wbr.iGold);
        labelHurt.text = wbr.iHurt.ToString();
        labelExp.text = wbr.iCurrentExp.ToString();
        labelGold.text = wbr.iGold.ToString();
    }
}
