/*
 * Darkens registered sprites toward m_colorDark and back in a smooth cycle. Each sprite's color is
 * remembered when it is added, so destroying the component restores it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 选中的建筑闪烁: 贴图颜色在原色与暗色间往复, 移除时恢复原色
/// </summary>
public class SpriteBlink : MonoBehaviour
{
	public float m_fPeriod = 1.0f;						// 一次闪烁的秒数
	public Color m_colorDark = new Color(0.6f, 0.6f, 0.6f, 1f);

	List<UISprite> m_listSprite = new List<UISprite>();
	List<Color> m_listColor = new List<Color>();
	float m_fTime = 0;

	public void AddSprite(UISprite sp)
	{
		if (sp == null || m_listSprite.Contains(sp))
		{
			return;
		}
		m_listSprite.Add(sp);
		m_listColor.Add(sp.color);
	}

	void Update()
	{
		m_fTime += Time.deltaTime;
		// Raised cosine from 0 to 1 and back. With a 1-second period, the rate is 0 at t=0
		// (original color), 1 at t=0.5 (fully dark) and 0 again at t=1.
		float fRate = (1 - Mathf.Cos(m_fTime / m_fPeriod * Mathf.PI * 2)) / 2;
		for (int i = 0; i < m_listSprite.Count; i++)
		{
			if (m_listSprite[i] != null)
			{
				Color c = Color.Lerp(m_listColor[i], m_colorDark, fRate);
				// Alpha stays the sprite's own, so only the tint blinks.
				c.a = m_listColor[i].a;
				m_listSprite[i].color = c;
			}
		}
	}

	void OnDestroy()
	{
		for (int i = 0; i < m_listSprite.Count; i++)
		{
			if (m_listSprite[i] != null)
			{
				m_listSprite[i].color = m_listColor[i];
			}
		}
	}
}
