/*
 * Plays a frame animation on the first child UISprite. It collects the atlas sprites named with
 * the given prefix plus an underscore, sorts them, and each Update shows the frame that matches
 * the elapsed time. Play resets all state, and the public Init methods then set the duration that
 * Update checks. Once that duration is reached, playback stops and the end callback runs once.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 序列帧动画: 依次播放图集中以 "名字_" 开头的图 (iFBS 帧每秒).
/// InitAnimation 带结束回调时只播一遍, 否则一直循环; InitAnimationTime 循环 iTime 秒后回调.
/// </summary>
public class AnimationStep : MonoBehaviour
{
	UISprite m_sprite;
	List<string> m_listFrame = new List<string>();
	int m_iFBS = 1;
	float m_fTime;					//已播放的时间
	float m_fDuration = -1;			//播放的总时间, 小于 0 为循环
	AnimationEnd m_onEnd;
	bool m_bPlaying;

	public void InitAnimation(string strName, int iFBS, AnimationEnd onEnd)
	{
		Play(strName, iFBS, onEnd);
		// One pass lasts frames / fps seconds, so 12 frames at 6 fps gives 2 seconds; with no
		// frames it still lasts 1 / fps.
		if (onEnd != null)
			m_fDuration = (float)Mathf.Max(1, m_listFrame.Count) / m_iFBS;
	}

	public void InitAnimationTime(string strName, int iFBS, int iTime, AnimationEnd onEnd)
	{
		Play(strName, iFBS, onEnd);
		m_fDuration = iTime;
	}

	public void StopAnimation()
	{
		m_bPlaying = false;
		m_onEnd = null;
	}

	void Play(string strName, int iFBS, AnimationEnd onEnd)
	{
		if (m_sprite == null)
			m_sprite = GetComponentInChildren<UISprite>();

		m_listFrame.Clear();
		if (m_sprite != null && m_sprite.atlas != null)
		{
			foreach (UIAtlas.Sprite sp in m_sprite.atlas.spriteList)
			{
				if (sp.name.StartsWith(strName + "_"))
					m_listFrame.Add(sp.name);
			}
			m_listFrame.Sort();
		}

		m_iFBS = Mathf.Max(1, iFBS);
		m_fTime = 0;
		m_fDuration = -1;
		m_onEnd = onEnd;
		m_bPlaying = true;
		SetFrame();
	}

	void SetFrame()
	{
		if (m_listFrame.Count > 0)
			m_sprite.spriteName = m_listFrame[(int)(m_fTime * m_iFBS) % m_listFrame.Count];
	}

	void Update()
	{
		if (!m_bPlaying)
			return;

		m_fTime += Time.deltaTime;
		if (m_fDuration >= 0 && m_fTime >= m_fDuration)
		{
			m_bPlaying = false;
			// The callback is cleared before it is invoked, so a Play started from inside it keeps
			// its own new callback.
			AnimationEnd onEnd = m_onEnd;
			m_onEnd = null;
			if (onEnd != null)
				onEnd();
			return;
		}
		SetFrame();
	}
}
