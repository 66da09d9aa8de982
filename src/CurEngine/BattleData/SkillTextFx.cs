/*
 * Fades a skill-name sprite in over SKILL_TEXT_START_TIME, holds it opaque until
 * SKILL_TEXT_END_TIME, then fades it out at the same rate and destroys the object once alpha
 * reaches zero.
 */
using UnityEngine;

/// <summary>
/// 技能名字: 淡入, 停留, 淡出后销毁
/// </summary>
public class SkillTextFx : MonoBehaviour
{
	private UISprite m_SP;
	private float m_fTime = 0;

	void Start()
	{
		m_SP = GetComponent<UISprite>();
	}

	void Update()
	{
		m_fTime += Time.deltaTime;
		float fAlpha;
		if (m_fTime < BattleDefines.SKILL_TEXT_START_TIME)
			fAlpha = m_fTime / BattleDefines.SKILL_TEXT_START_TIME;
		else if (m_fTime < BattleDefines.SKILL_TEXT_END_TIME)
			fAlpha = 1.0f;
		else
			fAlpha = 1.0f - (m_fTime - BattleDefines.SKILL_TEXT_END_TIME) / BattleDefines.SKILL_TEXT_START_TIME;

		if (fAlpha <= 0)
		{
			Destroy(gameObject);
			return;
		}
		if (m_SP != null)
			m_SP.color = new Color(1, 1, 1, fAlpha);
	}
}
