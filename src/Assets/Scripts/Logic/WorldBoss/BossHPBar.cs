/*
 * Draws the world boss health as a stack of HP_MAX_NUM layered bars, with a multiplier label and
 * an exact current/max label. UpdateHP takes the layer count from the stored boss HP and the fill
 * of the top layer from the hp argument.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossHPBar : MonoBehaviour
{
    private const int HP_DIVIDE_VALUE = 1000000;
    private const int HP_MAX_NUM = 5;

    public UISlider HPBar;
    public UILabel labelHPBarNum;
    public UILabel labelHp;

    private readonly Dictionary<int, string> barSpriteNames = new Dictionary<int, string>
    {
        { 0, "win_jindutiaodi" },
        { 1, "win_chenjindutiao" },
        { 2, "win_zijindutiao" },
        { 3, "win_baijindutiao" },
        { 4, "win_lanjinditiao" },
        { 5, "win_lvjindutiao" },
        { 6, "win_huangjindutiao" }
    };

    void Start()
    {
    }

    void Update()
    {
    }

    public void UpdateHP(int hp)
    {
        WorldBossData data = (WorldBossData)PlayerData.GlobalData[27];
        labelHp.text = data.curBossInfo.iHP + "/" + data.bossHPmax;
        // Zero HP empties the bar and shows a multiplier of x0.
        if (hp == 0)
        {
            HPBar.sliderValue = 0;
            labelHPBarNum.text = "x0";
        }
        else
        {
            // Layer count. With a max of 5,000,000 each layer is 1,000,000, so an HP of 2,500,000
            // gives 2,499,999 / 1,000,000 + 1 = 3.
            int i = (data.curBossInfo.iHP - 1) / (data.bossHPmax / HP_MAX_NUM) + 1;

            UISprite foreSp = HPBar.transform.FindChild("SecondGround").GetComponent<UISprite>();
            UISprite scndSp = HPBar.transform.FindChild("Foreground").GetComponent<UISprite>();

            // The layer under the top one uses the previous sprite, cycling through the seven
            // names by modulo; with a single layer that sprite is hidden.
            if (i > 1)
                foreSp.spriteName = barSpriteNames[(i - 1) % barSpriteNames.Count];
            else
                foreSp.gameObject.SetActive(false);

            scndSp.spriteName = barSpriteNames[i % barSpriteNames.Count];

            // Fill of the top layer. For example, (2,500,000 - 1) % 1,000,000 / 1,000,000 is about
            // 0.5.
            HPBar.sliderValue = (float)((hp - 1) % (data.bossHPmax / HP_MAX_NUM)) / (data.bossHPmax / HP_MAX_NUM);
            labelHPBarNum.text = "x" + (i);
        }
    }

 }
