/*
 * Drives one battle unit's on-screen state: its sprite atlas, HP and MP bars, floating skill
 * names, status effects and light/dark heraldry effects. LoadAtlas resets the unit and starts an
 * asynchronous atlas load. LoadAtlasFinish then sets up the sprite, name label and HP bar, and
 * runs the caller's callback. SetMaxHpMp seeds HP, MP and the side totals; ChangeHp and ChangeMp
 * change the numbers, and Update eases the bars toward them each frame while also running the
 * death fade, dodge slide and skill-name fade. Static fields hold the MP bar shared by all units
 * and the HP totals of each side, where positions up to 5 form the left side.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUnit : MonoBehaviour
{
    const float m_fDeadFadeSpeed = 1.0f;
    /// <summary>
    /// Local distance the sprite starts from when a dodge begins; Update slides it back to zero
    /// over one second.
    /// </summary>
    const float m_fDodgeDistance = 70.0f;

    UIAtlas m_Atlas = null;
    /// <summary>
    /// Looked up once from the scene object PlayerMpBar and shared by every unit, since it is
    /// static.
    /// </summary>
    static UISlider m_MpBar = null;
    UISlider m_HpBar = null;
    /// <summary>
    /// Side totals summed over units: positions 1 to 5 feed the left fields and higher positions
    /// feed the right ones. Each rate field is current divided by max.
    /// </summary>
    public static int m_iLeftTotalHpMax = 0;
    public static int m_iLeftTotalHpCurrent = 0;
    public static float m_fLeftTotalHpRate = 1.0f;
    public static int m_iRightTotalHpMax = 0;
    public static int m_iRightTotalHpCurrent = 0;
    public static float m_fRightTotalHpRate = 1.0f;
    UILabel m_MpLabel = null;
    /// <summary>
    /// Battlefield slot. Values up to 5 are the left side and values above 5 the right side.
    /// RefreshAffectedStates expects it to start at 1.
    /// </summary>
    public int m_iPosition = 0;

    int m_iHpMax = 0;
    int m_iMpMax = 0;
    int m_iHp = 0;
    int m_iMp = 0;
    /// <summary>
    /// MP value restored by ResetMp, and the starting MP set by SetMaxHpMp.
    /// </summary>
    int m_iInitMp = 0;
    //被作用的状态
    List<int> m_AffectedState = new List<int>();
    /// <summary>
    /// Heraldry effect objects handed back by AddEffectObject's load callback, kept so
    /// HeraldryEffectClear can destroy them.
    /// </summary>
    List<GameObject> m_goHeraldryAffected = new List<GameObject>();
    bool m_bDead = false;
    bool m_bPlayer = false;
    int m_iPlayerClass = 0;

    /// <summary>
    /// True from LoadAtlas until SetDead; Update refreshes the bars only while the unit is active
    /// or dead.
    /// </summary>
    bool m_bActive = false;
    public UISprite m_SP = null;
    public UILabel m_LB = null;
    UILabel m_lbSkillName = null;
    /// <summary>
    /// Seconds since the floating skill name started rising and fading.
    /// </summary>
    float m_fSkillNameFadeTime = 0.0f;

    GameObject m_goHPBar = null;

    string m_szHitSoundPath = string.Empty;

    bool m_bDodgeMove = false;
    /// <summary>
    /// Seconds left in the dodge slide, counting down from 1.
    /// </summary>
    float m_fDodgeTime = 0.0f;

    /// <summary>
    /// Twelve heraldry slots. iSkillEquip holds the equipped skill ID and iSkillCount holds its
    /// remaining count at the same index.
    /// </summary>
    public EnuipSkillInfo m_EnuipSkillInfo = new EnuipSkillInfo() { iSkillCount = new int[12], iSkillEquip = new int[12] };

    void Start()
    {
    }

    public void LoadHitSound(string szPath)
    {
        m_szHitSoundPath = szPath;
    }

    /// <summary>
    /// Plays the sound set by LoadHitSound after fDelay seconds; with no path set it only logs a
    /// warning.
    /// </summary>
    public void PlayHitSound(float fDelay)
    {
        if( string.IsNullOrEmpty( m_szHitSoundPath ) == false )
        {
            AudioMain.PlayDelaySoundAudio(m_szHitSoundPath, fDelay);
        }
        else
        {
            Debug.LogWarning("hit sound path not set!");
        }
    }

    public void SetShowHPName(bool bShow)
    {
        if (null != m_LB)
        {
            m_LB.gameObject.SetActive(bShow);
        }
        if (null != m_goHPBar)
        {
            m_goHPBar.SetActive(bShow);
        }
    }

    /// <summary>
    /// Starts a one-second slide in which Update moves the sprite from x = -70 back to 0.
    /// </summary>
    public void DodgeMoveStart()
    {
        m_bDodgeMove = true;
        m_fDodgeTime = 1.0f;
    }

    void Update()
    {
        //部分效果进度更新
        if (null != m_lbSkillName)
        {
            // The label rises 25 units per second and loses 0.667 alpha per second, so it is
            // nearly transparent when it is destroyed at 1.5 seconds.
            m_fSkillNameFadeTime += Time.deltaTime;
            m_lbSkillName.transform.localPosition = m_lbSkillName.transform.localPosition + new Vector3(0, Time.deltaTime*25, 0);
            m_lbSkillName.color = m_lbSkillName.color - new Color(0, 0, 0, Time.deltaTime * 0.667f);
            if (m_fSkillNameFadeTime > 1.5f)
            {
                m_fSkillNameFadeTime = 0.0f;
                Destroy(m_lbSkillName.gameObject);
                m_lbSkillName = null;
            }
        }
        if (m_bDead)
        {
            // A dead unit loses one unit of alpha per second, so it is gone about a second after
            // death.
            m_SP.alpha = m_SP.alpha - 1.0f * Time.deltaTime;
            m_LB.alpha = m_LB.alpha - 1.0f * Time.deltaTime;
            // While a Light or Dark heraldry slot still has a count, the unit darkens instead: RGB
            // drops by one per second while alpha is held at 1, so it stays visible.
            if (IsHeraldryEffectValid( (int)HeraldryEffectType.Dark ) || IsHeraldryEffectValid( (int)HeraldryEffectType.Light ) )
            {
                m_SP.color = m_SP.color - new Color(1.0f * Time.deltaTime, 1.0f * Time.deltaTime, 1.0f * Time.deltaTime, 1.0f);
                m_SP.alpha = 1.0f;
                m_LB.alpha = 1.0f;
            }
        }
        if (m_bDodgeMove)
        {
            m_fDodgeTime -= Time.deltaTime;
            // Trace: after 0.25 s the time is 0.75, so the sprite sits at x = -0.75 * 70 = -52.5;
            // it reaches 0 when the time runs out.
            transform.FindChild("SpObj/sp").localPosition = new Vector3(-m_fDodgeTime * m_fDodgeDistance, 0, 0);
            if (m_fDodgeTime < 0.0f)
            {
                m_fDodgeTime = 0.0f;
                m_bDodgeMove = false;
            }
        }
        if (m_bActive || m_bDead)
        {
            RefreshHpDisplay();
            if (m_bPlayer)
            {
                RefreshMpDisplay();
            }
        }
    }

    /// <summary>
    /// Hides the unit, drops its atlas and destroys its HP bar, after clearing status and heraldry
    /// effects; LoadAtlas makes it visible again.
    /// </summary>
    public void ClearAtlas()
    {
        ClearAffectedState(true);
        
        m_SP.alpha = 0.0f;
        m_LB.alpha = 0.0f;
        m_Atlas = null;
        m_SP.atlas = null;
        if (null != m_goHPBar)
        {
            Destroy(m_goHPBar);
            m_goHPBar = null;
            m_HpBar = null;
        }
    }

    /// <summary>
    /// Arguments of the last LoadAtlas call, saved so Revive can reload the same unit.
    /// </summary>
    string sPath;
    bool bplayer;
    string sName;
    int iplayerClass;
    /// <summary>
    /// Marks the unit alive and active, then starts the asynchronous atlas load. The sprite, label
    /// and HP bar are set up only when LoadAtlasFinish runs, and func is called after that.
    /// </summary>
    public void LoadAtlas(string szPath, bool bPlayer, string szName, int iPlayerClass = 0, BattleMain.DelegateFinish func = null)
    {
        sPath = szPath;
        bplayer = bPlayer;
        sName = szName;
        iplayerClass = iPlayerClass;
        ClearAffectedState(true);
        m_bDead = false;
        m_SP.alpha = 1;
        m_LB.alpha = 1;
        m_SP.color = new Color(1, 1, 1, 1);
        m_bActive = true;
        m_bPlayer = bPlayer;
        m_iPlayerClass = iPlayerClass;
        if (m_bPlayer)
        {
            // Only the first player unit searches the scene; later ones reuse the static
            // reference.
            if (null == m_MpBar)
            {
                m_MpBar = GameObject.Find("PlayerMpBar").GetComponent<UISlider>();
            }
            m_MpBar.foreground.GetComponent<UISpriteAnimationEx>().SetDefaultSprite("win_nengliangtiao");
            m_MpLabel = m_MpBar.transform.FindChild("Label").GetComponent<UILabel>();

        }
        Debug.Log(szPath);
        AssetBundleLoader.LoadAtlas(szPath, funcAtlas: (UIAtlas atlas, UISprite sprite) =>
        {
            LoadAtlasFinish(atlas, func);
        });
    }

    /// <summary>
    /// Callback of LoadAtlas. It stores the atlas, adds the HP bar and sets the name label, then
    /// configures the sprite child. func runs even when the atlas failed to load.
    /// </summary>
    private void LoadAtlasFinish(UIAtlas atlas, BattleMain.DelegateFinish func = null)
    {
        Debug.Log(sPath);
        m_Atlas = atlas;
        AddHpBar();
        if (null != m_LB)
        {
            m_LB.text = sName;
        }else{
            Debug.LogError("m_LB null:" + sName);
        }
        if (null != m_Atlas)
        {
            Transform child = transform.FindChild("SpObj/sp");

            UISprite sp = child.GetComponent<UISprite>();
            sp.atlas = m_Atlas;
            // Depth follows screen height so that lower units get a higher depth: y = -1.5 gives
            // 15, and y = 0.5 gives -5.
            sp.depth = (int)(-transform.position.y * 10);
            sp.MakePixelPerfect();
            sp.pivot = UIWidget.Pivot.Center;
            child.GetComponent<UISpriteAnimationEx>().mFPS = 11;
            child.localPosition = Vector3.zero;
        }
        else
        {
            Debug.LogError("err: path=" + sPath);
        }
        if (null != func)
        {
            func();
        }
    }

    /// <summary>
    /// In world boss battles the right side (positions above 5) gets no HP bar. The bar prefab is
    /// added asynchronously, so m_HpBar stays null, and RefreshHpDisplay skips it, until the
    /// callback runs.
    /// </summary>
    private void AddHpBar()
    {
        if (BattleMain.m_BattleType == BattleMain.BattleType.WorldBossPVE && m_iPosition > 5)
        {
            return;
        }
        AssetBundleLoader.AddChild(gameObject, "DynamicPrefabs/BattleUnit/HpBar", funcAdd: (GameObject go) =>
        {
            m_goHPBar = go;
            m_HpBar = m_goHPBar.GetComponent<UISlider>();
            m_goHPBar.transform.localScale = Vector3.one;
            m_goHPBar.transform.localPosition = new Vector3(-35, -45, -0.05f);
        });
    }

    /// <summary>
    /// Reloads the unit with the arguments saved by LoadAtlas, then gives it hp starting from zero.
    /// </summary>
    public void Revive( int hp = 1 )
    {
        LoadAtlas(sPath, bplayer, sName, iplayerClass);
        m_bDead = false;
        m_bActive = true;

        Debug.LogError("revive : hp = " + hp + ".. " + sPath);
        //重置血的显示
        m_HpBar.sliderValue = 0;
        // A dead unit's HP is 0, so ChangeHp(hp) leaves it at hp (capped at max) and adds that
        // amount back to the side total.
        ChangeHp(hp);
        ChangeMp(0);
    }

    public int GetPosition()
    {
        return m_iPosition;
    }

    public int GetCurrentHp()
    {
        return m_iHp;
    }

    /// <summary>
    /// Seeds max and current HP and MP. Left-side maxima accumulate per unit, and the current total
    /// is reset to the new max. The right side copies BattleMain's totals when m_TotalHp is
    /// positive; otherwise it accumulates the same way.
    /// </summary>
    public void SetMaxHpMp(int iHp, int iMp, int iInitMp)
    {
        if (0 >= iHp)
        {
            Debug.LogError("max hp <= 0");
        }
        m_iInitMp = iInitMp;
        if (m_iPosition <= 5)
        {
            m_iLeftTotalHpMax += iHp;
            m_iLeftTotalHpCurrent = m_iLeftTotalHpMax;
        }
        else
        {
            if (BattleMain.m_TotalHp > 0)
            {
                m_iRightTotalHpMax = BattleMain.m_TotalHp;
                m_iRightTotalHpCurrent = BattleMain.m_CurHp;
            }
            else
            {
                m_iRightTotalHpMax += iHp;
                m_iRightTotalHpCurrent = m_iRightTotalHpMax;
            }
        }
        // For the player, the skill set panel is shown only when the MP maximum is above zero.
        if(m_bPlayer && null != m_MpBar)
        {
            GameObject goBattleMain = GameObject.Find("BattleMain");
            if (null != goBattleMain)
            {
                goBattleMain.GetComponent<BattleMain>().m_goSkillSet.SetActive(0 < iMp);
            }
        }

        m_iHpMax = iHp;
        m_iHp = m_iHpMax;
        m_iMpMax = iMp;
        m_iMp = iInitMp;
        if (m_bPlayer && 0 < m_iMpMax)
        {
            m_MpBar.sliderValue = m_iMp / (float)m_iMpMax;
        }
        // Calls with zero refresh derived state: ChangeHp recomputes the side rate, and ChangeMp
        // updates the full-MP effect and label.
        ChangeHp(0);
        ChangeMp(0);
    }

    public void ResetMp()
    {
        m_iMp = m_iInitMp;
        ChangeMp(0);
    }

    public int GetHp()
    {
        return m_iHp;
    }

    /// <summary>
    /// Applies a signed HP change, clamps HP to 0..max, and adds only the part actually applied to
    /// the side total. With max 100, HP 90 and +20, HP becomes 100 and 10 is applied. With HP 30
    /// and -50, HP becomes 0, -30 is applied and SetDead runs.
    /// </summary>
    public void ChangeHp(int iValue)
    {
        m_iHp += iValue;
        int iLastValue = iValue;
        if (m_iHp > m_iHpMax)
        {
            iLastValue = m_iHpMax - m_iHp + iValue;
            m_iHp = m_iHpMax;
        }
        if (0 >= m_iHp)
        {
            iLastValue = iValue - m_iHp;
            m_iHp = 0;
            SetDead();
        }

        // A zero side max means no totals were seeded, so the rate is left unchanged instead of
        // dividing by zero.
        if (m_iPosition <= 5)
        {
            if (m_iLeftTotalHpMax != 0)
            {
                m_iLeftTotalHpCurrent += iLastValue;
                m_fLeftTotalHpRate = (float)m_iLeftTotalHpCurrent / (float)m_iLeftTotalHpMax;
            }
        }
        else
        {
            if (m_iRightTotalHpMax != 0)
            {
                m_iRightTotalHpCurrent += iLastValue;
                m_fRightTotalHpRate = (float)m_iRightTotalHpCurrent / (float)m_iRightTotalHpMax;
            }
        }
    }

    void RefreshHpDisplay()
    {
        if (null != m_HpBar)
        {
            // Moves the bar halfway toward HP / max each frame: starting at 1.0 with a target of
            // 0.5 it reads 0.75, then 0.625.
            m_HpBar.sliderValue = m_HpBar.sliderValue + (m_iHp / (float)m_iHpMax - m_HpBar.sliderValue) / 2.0f;
        }
    }
    /// <summary>
    /// Applies a signed MP change and ignores units with no MP max. Reaching max adds the full-MP
    /// effect once, checked by child name first and never for dead units; dropping below max
    /// removes it. MP may exceed max here and is only clamped at 0.
    /// </summary>
    public void ChangeMp(int iValue) {
        if (0 >= m_iMpMax)
        {
            return;
        }
        m_iMp += iValue;
        if (m_iMp >= m_iMpMax)
        {
            Transform trans = transform.FindChild("SpObj/FullMpEffect");
            if (null == trans && false == m_bDead)
            {
                BattleMain.AddSkillEffect(
                    transform.FindChild("SpObj").gameObject, 3004, "FullMpEffect", new Vector3(0.0f, 0.0f, -1.0f), initState: null, finishNoticeType: BattleInitState.Normal, addToList: true, recordPath: string.Empty, funcAtlas: null);
            }
        }
        else
        {
            Transform trans = transform.FindChild("SpObj/FullMpEffect");
            if (null != trans)
            {
                Destroy(trans.gameObject);
            }
        }
        if (0 > m_iMp)
        {
            m_iMp = 0;
        }
        // The label and the bar sprite are updated only for the player unit.
        if (null != m_MpLabel && m_bPlayer)
        {
            m_MpLabel.text = m_iMp + "/" + m_iMpMax;
            if (m_iMp >= m_iMpMax)
            {
                if (null != m_MpBar)
                {
                    m_MpBar.foreground.GetComponent<UISpriteAnimationEx>().SetCurSprite("maqitx_", true);
                }
            }
            else
            {
                if (null != m_MpBar)
                {
                    m_MpBar.foreground.GetComponent<UISpriteAnimationEx>().SetCurSprite("win_nengliangtiao", true);
                }
            }
        }
    }

    /// <summary>
    /// Shows a skill's name. Equip skills use the ID divided by 100 for their text. Other skills
    /// are skipped when the player class is 0 or the ID equals (class - 1) * 20 + 1, which is 21
    /// for class 2.
    /// </summary>
    public void ShowSkillName( int iSkillID )
    {
        if (0 == iSkillID )
        {
            return;
        }
        G_SkillMain data = new G_SkillMain();
        ScriptInfo.GetSkillMain(iSkillID, ref data);
        G_EquipSkill   eq = new G_EquipSkill();
        if(ScriptInfo.GetEquipSkillBySkill(iSkillID,ref eq) > 0)
        {
            iSkillID /= 100;
        }
        else if( 0== m_iPlayerClass || (m_iPlayerClass - 1) * 20 + 1 == iSkillID )
        {
            return;
        }
        ShowSkillName(iSkillID, new Vector3(0.0f, 0.0f, -15.0f));
    }

    /// <summary>
    /// Adds a sprite under AnchorCenter/PanelUI, then loads the text atlas sktxt_&lt;id&gt; into
    /// it. The sprite starts fully transparent, and SkillTextFx is attached to animate it.
    /// </summary>
    public void ShowSkillName( int iSkillID, Vector3 pos )
    {
        AssetBundleLoader.AddChild(GameObject.Find("AnchorCenter/PanelUI"), "DynamicPrefabs/SimpleSprite", funcAdd: (GameObject go) =>
        {
            GameObject goSkillText = go;
            goSkillText.name = "SkillText";
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/SkillText/sktxt_" + iSkillID, funcAtlas: (UIAtlas atlas, UISprite sp) =>
            {
                goSkillText.GetComponent<UISprite>().color = new Color(0, 0, 0, 0);
                if (null != atlas)
                {
                    goSkillText.GetComponent<UISprite>().atlas = atlas;
                }
                else
                {
                    Debug.LogError("技能名字找不到： id=" + iSkillID);
                }
                goSkillText.transform.localPosition = pos;
                goSkillText.GetComponent<UISprite>().MakePixelPerfect();
                goSkillText.AddComponent<SkillTextFx>();
            });
        });
    }

    void RefreshMpDisplay()
    {
        if (null != m_MpBar && 0 < m_iMpMax)
        {
            // Eases one fifth of the way toward MP / max each frame, with MP capped at max so the
            // bar never passes full.
            m_MpBar.sliderValue = m_MpBar.sliderValue +((m_iMp >  m_iMpMax ?  m_iMpMax : m_iMp) / (float)m_iMpMax - m_MpBar.sliderValue) / 5.0f;
        }
    }

    public bool IsActive()
    {
        return m_bActive;
    }

    /// <summary>
    /// Only the first call on an active unit runs the death steps: status effects are cleared, the
    /// HP bar is destroyed and the dead heraldry effect is shown. The full-MP effect is removed on
    /// every call.
    /// </summary>
    void SetDead()
    {
        Debug.Log("dead:" + m_iPosition);

        if (m_bActive && !m_bDead)
        {
            m_bActive = false;
            ClearAffectedState(false);   //hide the heraldry effect.
            if (null != m_goHPBar)
            {
                Destroy(m_goHPBar);
                m_goHPBar = null;
                m_HpBar = null;
            }
            m_bDead = true;
            // m_bDead is set before this call because SetHeraldryDeadEffect does nothing for a
            // live unit.
            SetHeraldryDeadEffect(GetHeraldryEffect());
        }
        //移除待满气特效
        Transform goEffect = transform.FindChild("SpObj/FullMpEffect");
        if (null != goEffect)
        {
            Destroy(goEffect.gameObject);
        }
    }

    /**
         *刷新被攻击又被添加的状态
         *必须保证行动的人在左侧
         */
    public void RefreshAffectedStates(int iCurMoveIndex, bool flag = false )
    {
        // Each position owns six status slots in the move's cbStatus array, at (position - 1) * 6
        // + i, so position 3 reads indices 12 to 17. A zero slot is empty.
        for (int i = 0; i < 6; ++i)
        {
            int iAffect = BattleMultiplayer.m_FightData[iCurMoveIndex].cbStatus[(m_iPosition - 1) * 6 + i];
            if (0 != iAffect)
            {
                AppendAffectedState(iAffect);
            }
        }
        if (flag)
        {
            SetHeraldryEffect();
        }
    }

    /// <summary>
    /// Adds each state once; a repeated ID, zero or a dead unit is ignored. A new state with a
    /// sub-effect adds it under SpObj named AffectedEffect, where ClearAffectedState finds it.
    /// </summary>
    void AppendAffectedState(int iState)
    {
        if (m_bDead)
        {
            Debug.LogWarning("WTF:" + m_iPosition);
        }
        if (0 == iState || m_bDead)
        {
            return;
        }
        if (false == m_AffectedState.Contains(iState))
        {
            m_AffectedState.Add(iState);
            G_SkillAffect effectInfo = new G_SkillAffect();
            ScriptInfo.GetSkillAffectData(iState, ref effectInfo);
            if (0 != effectInfo.iSubEffectID)
            {
                BattleMain.AddSkillEffect(
                    transform.FindChild("SpObj").gameObject, effectInfo.iSubEffectID, "AffectedEffect", new Vector3(0.0f, 0.0f, -1.0f), initState: null, finishNoticeType: BattleInitState.Normal, addToList: true, recordPath: string.Empty, funcAtlas: null);
            }
        }
    }

    /// <summary>
    /// Only forgets the ID, so it can be appended again; an effect object already shown stays.
    /// </summary>
    public void RemoveAffectedState(int iState)
    {
        if (m_AffectedState.Contains(iState))
        {
            m_AffectedState.Remove(iState);
        }
    }

    /// <summary>
    /// Empties the state list and destroys every child of SpObj named AffectedEffect, collecting
    /// them first and destroying them in a second pass. With flag set, the tracked heraldry objects
    /// are destroyed too.
    /// </summary>
    public void ClearAffectedState(bool flag = false)
    {
        m_AffectedState.Clear();
        Transform trans = transform.FindChild("SpObj");
        List<GameObject> deleteList = new List<GameObject>();
        foreach (Transform child in trans )
        {
            if (child.name == "AffectedEffect")
            {
                deleteList.Add(child.gameObject);
            }
        }
        foreach (GameObject del in deleteList)
        {
            Destroy(del);
        }
        deleteList.Clear();
        if (flag )
        {
            HeraldryEffectClear();//clear heraldry
        }
    }

    /// <summary>
    /// Rebuilds the heraldry effect. Old ones are cleared first so repeated calls never stack; a
    /// dead unit, or one with no Light or Dark slot, then gets nothing.
    /// </summary>
    public void SetHeraldryEffect()
    {
        HeraldryEffectClear( false );
        if (m_bDead )
        {
            return;
        }
        HeraldryEffectType effectType = GetHeraldryEffect();
        if( HeraldryEffectType.Null == effectType )
        {
            return;
        }

        if (mHeraldryEffect.ContainsKey(effectType))
        {
            AddEffectObject(mHeraldryEffect[effectType]);
        }
        else
        {
            Debug.LogError("纹章状态找不到; " + effectType);
        }
    }

    /// <summary>
    /// Destroys each tracked heraldry object that is still alive, then empties the list. Unity
    /// objects already destroyed compare equal to null and are skipped.
    /// </summary>
    public void HeraldryEffectClear( bool flag = true )
    {
        foreach( GameObject go in m_goHeraldryAffected )
        {
            if( go != null )
            {
               
                 Destroy(go);
              
            }

        }  
        m_goHeraldryAffected.Clear();
    }

    //获取当前的纹章状态
    public HeraldryEffectType GetHeraldryEffect()
    {
        // Flags are OR-ed over all twelve slots, so having both kinds of slot yields LightAndDark
        // (3). An empty slot, or an ID with no equip skill, adds nothing.
        int iFlag = (int)HeraldryEffectType.Null;
        for( int i = 0; i < 12; i ++ )
        {
            G_EquipSkill data = new G_EquipSkill();
            if (ScriptInfo.GetEquipSkillBySkill(m_EnuipSkillInfo.iSkillEquip[i], ref data) > 0)
            {
                switch (data.iID)
                {
                    case (int)HeraldryEffectType.Dark:
                        iFlag |= (int)HeraldryEffectType.Light;
                        break;
                    case (int)HeraldryEffectType.Light:
                        iFlag |= (int)HeraldryEffectType.Dark;
                        break;
                }
            }
        }
        return (HeraldryEffectType)iFlag;
    }

    //给敌人添加斗气状态
    private void AddEffectObject( int effectID )
    {
        // The loaded effect's sprite object is recorded in m_goHeraldryAffected from the load
        // callback.
        BattleMain.AddSkillEffect(
                    transform.FindChild("SpObj").gameObject, effectID, "AffectedEffect", new Vector3(0.0f, 0.0f, -1.0f), initState: null, finishNoticeType: BattleInitState.Normal, addToList: true, recordPath: string.Empty, funcAtlas: ( UIAtlas atlas , UISprite sp ) => 
                    {
                        m_goHeraldryAffected.Add(sp.gameObject);
                    });
    }

    /// <summary>
    /// Copies up to twelve slots into fresh arrays, so later changes to info's arrays don't reach
    /// this unit; shorter input leaves the remaining slots at 0. With isSetEffect the heraldry
    /// effect is rebuilt.
    /// </summary>
    public void SetHeraldryData( EnuipSkillInfo info , bool isSetEffect = true )
    {
        
        m_EnuipSkillInfo.iSkillCount = new int[12];
        m_EnuipSkillInfo.iSkillEquip = new int[12];
        if (info.iSkillCount != null && info.iSkillEquip != null)
        {
            int len = (12 > info.iSkillEquip.Length) ? info.iSkillEquip.Length : 12;
            for (int i = 0; i < len; i++)
            {
                m_EnuipSkillInfo.iSkillEquip[i] = info.iSkillEquip[i];
            }
            for (int i = 0; i < len; i++)
            {
                m_EnuipSkillInfo.iSkillCount[i] = info.iSkillCount[i];
            }
        }
        else
        {
            Debug.LogError("enuip skill is not init");
        }
        if (isSetEffect)
        {
            SetHeraldryEffect();
        }
    }

    // 分配战前纹章生效状态数量
    public int GetHeraldryEffectNum(int skillID)
    {
        // If several slots hold skillID, the count of the last one wins; no match returns 0.
        int returnNum = 0;
        for( int i = 0; i < 12;i ++ )
        {
            if( m_EnuipSkillInfo.iSkillEquip[i] == skillID )
            {
                returnNum = m_EnuipSkillInfo.iSkillCount[i];
            }
        }
        return returnNum;
    }

    /// <summary>
    /// Bit flags: Light and Dark combine by OR into LightAndDark.
    /// </summary>
    public enum HeraldryEffectType    {
        Null = 0,   //无状态
        Light = 1,
        Dark = 2,
        LightAndDark = 3,
    }

    /// <summary>
    /// True when the last slot whose equip skill ID equals effectID has a positive count.
    /// </summary>
    public bool IsHeraldryEffectValid(int effectID)
    {
        int returnNum = 0;
        for (int i = 0; i < 12; i++)
        {
            G_EquipSkill data = new G_EquipSkill();
            if (ScriptInfo.GetEquipSkillBySkill(m_EnuipSkillInfo.iSkillEquip[i], ref data) > 0 && data.iID == effectID)
            {
                returnNum = m_EnuipSkillInfo.iSkillCount[i];
            }
        }
        return returnNum > 0 ? true : false;
    }
    // 清空所有的纹章
    public void ClearAllEnquitSkill()
    {
        // Replacing both arrays empties all twelve slots at once.
        m_EnuipSkillInfo.iSkillCount = new int[12];
        m_EnuipSkillInfo.iSkillEquip = new int[12];
    }

    /// <summary>
    /// Subtracts from every slot holding skillID. A slot that reaches zero or below is emptied in
    /// both arrays, so later lookups skip it; for example, a count of 2 minus 3 clears the slot.
    /// </summary>
    public void ReduceHeraldryEffectNum(int skillID, int reduceNum)
    {
        for (int i = 0; i < 12; i++)
        {
            if (m_EnuipSkillInfo.iSkillEquip[i] == skillID)
            {
                m_EnuipSkillInfo.iSkillCount[i] -= reduceNum;
                if (m_EnuipSkillInfo.iSkillCount[i] <= 0 )
                {
                    m_EnuipSkillInfo.iSkillCount[i] = 0;
                    m_EnuipSkillInfo.iSkillEquip[i] = 0;
                }

            }
        }

    }

   

    //设置纹章死亡状态效果
    public void SetHeraldryDeadEffect(HeraldryEffectType type)
    {
        // Only dead units get this effect. Any heraldry effect is cleared first, and a type with
        // no entry, such as Null, leaves none shown.
        if (!m_bDead)
        {
            return;
        }
        HeraldryEffectClear();
        if (!mHeraldryDeadEffect.ContainsKey(type))
        {
            return;
        }
        AddEffectObject(mHeraldryDeadEffect[type]);
    }


    // 这些是所有的阴阳英灵纹章的显示
    // 这个代表可以给队友增加光暗能量的纹章状态。
    public static readonly Dictionary<HeraldryEffectType, int> mHeraldryEffect = new Dictionary<HeraldryEffectType, int>()
    {
        {HeraldryEffectType.Light,      3017},
        {HeraldryEffectType.Dark,       3014},
        {HeraldryEffectType.LightAndDark,    3020},
    };

    //指定死亡ID的光暗纹章效果状态
    public static readonly Dictionary<HeraldryEffectType, int> mHeraldryDeadEffect = new Dictionary<HeraldryEffectType, int>()
    {
        {HeraldryEffectType.Light,      3018},
        {HeraldryEffectType.Dark,       3022},
        {HeraldryEffectType.LightAndDark,    3022},
    };
}
