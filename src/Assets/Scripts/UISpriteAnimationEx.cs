/*
 * Plays a frame animation on the sibling UISprite by cycling, in sorted order, the atlas sprites
 * whose names start with namePrefix (all sprites if the prefix is empty). Update advances one
 * frame per 1/mFPS seconds of accumulated time. A non-looping run stops after the last frame,
 * shows mDefault if set and calls mOnEnd. SetCurSprite and AniOnce reset the index and timer to
 * replay.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void OnAnimationEnd(GameObject go);

/// <summary>
/// 序列帧动画: 播放图集中以 namePrefix 开头的图片; 可循环, 可只播一次, 结束后回到默认图片并回调
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimationEx : MonoBehaviour
{
	public int mFPS = 30;
	public bool m_bIsLoop = true;

	string mPrefix = string.Empty;
	string mDefault = string.Empty;
	OnAnimationEnd mOnEnd = null;

	UISprite mSprite;
	List<string> mSpriteNames = new List<string>();
	float mDelta = 0f;
	int mIndex = 0;
	bool mActive = true;

	public string namePrefix
	{
		get { return mPrefix; }
		set
		{
			mPrefix = value;
			RebuildSpriteList();
		}
	}

	void Start()
	{
		RebuildSpriteList();
	}

	void Update()
	{
		// With fewer than two frames or a non-positive rate, the sprite is left as it is.
		if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0)
			return;

		mDelta += Time.deltaTime;
		float rate = 1f / mFPS;
		if (rate > mDelta)
			return;

		// Subtracting rate keeps the leftover time. Only one frame advances per Update, even after
		// a long frame.
		mDelta -= rate;
		if (++mIndex >= mSpriteNames.Count)
		{
			if (m_bIsLoop)
			{
				mIndex = 0;
			}
			else
			{
				mActive = false;
				if (!string.IsNullOrEmpty(mDefault))
					mSprite.spriteName = mDefault;
				if (mOnEnd != null)
					mOnEnd(gameObject);
				return;
			}
		}
		mSprite.spriteName = mSpriteNames[mIndex];
	}

	/// 播放以 prefix 开头的图片
	public void SetCurSprite(string prefix, bool bLoop, OnAnimationEnd onEnd = null)
	{
		m_bIsLoop = bLoop;
		mOnEnd = onEnd;
		namePrefix = prefix;
		mIndex = 0;
		mDelta = 0f;
		mActive = true;
	}

	/// 播放结束后显示的图片
	public void SetDefaultSprite(string spriteName)
	{
		mDefault = spriteName;
	}

	/// 从头播放一次
	public void AniOnce()
	{
		m_bIsLoop = false;
		mIndex = 0;
		mDelta = 0f;
		mActive = true;
	}

	void RebuildSpriteList()
	{
		if (mSprite == null)
			mSprite = GetComponent<UISprite>();

		mSpriteNames.Clear();
		if (mSprite != null && mSprite.atlas != null)
		{
			foreach (string sp in mSprite.atlas.GetListOfSprites())
			{
				if (string.IsNullOrEmpty(mPrefix) || sp.StartsWith(mPrefix))
					mSpriteNames.Add(sp);
			}
			mSpriteNames.Sort();
		}
		mIndex = 0;
	}
}
