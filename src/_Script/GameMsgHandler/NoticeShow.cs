/*
 * Marquee notices. All instances share one static queue, ordered by priority. Update shows the
 * head notice for SHOW_TIME seconds on each repeat, then clears the label and moves on to the next
 * notice. A newly queued notice never interrupts the one already showing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 跑马灯公告: 按优先级排队, 每条显示 iTime 遍
/// </summary>
public class NoticeShow : MonoBehaviour
{
	const float SHOW_TIME = 8f;		// 每遍显示的秒数

	class Notice
	{
		public string txt;
		public int priority;
		public int times;
	}

	public UILabel lbNotice;

	static List<Notice> mQueue = new List<Notice>();

	Notice mCur = null;
	float mLeft = 0;

	void Start()
	{
		lbNotice.text = string.Empty;
	}

	void Update()
	{
		if (mCur != null)
		{
			mLeft -= Time.deltaTime;
			if (mLeft > 0)
				return;

			// times counts the remaining repeats, so a notice with times 2 stays up for 16 seconds
			// in total.
			if (--mCur.times > 0)
			{
				mLeft = SHOW_TIME;
				return;
			}

			mCur = null;
			lbNotice.text = string.Empty;
		}

		if (mQueue.Count > 0)
		{
			mCur = mQueue[0];
			mQueue.RemoveAt(0);
			lbNotice.text = UITextListEx.ShowKeyword(mCur.txt);
			mLeft = SHOW_TIME;
		}
	}

	/// 加入公告; 优先级高的先显示, 同优先级按到达顺序 (insertTime 为服务器插入时间)
	public static void SetNoticeEx(string txt, int priority, int iTime, int insertTime)
	{
		Notice notice = new Notice();
		notice.txt = txt;
		notice.priority = priority;
		// A repeat count of 0 or less still shows the notice once.
		notice.times = Mathf.Max(1, iTime);

		int i = 0;
		// The new notice goes after every queued notice whose priority is greater or equal. With
		// queued priorities [5, 3, 3], a new 3 lands at index 3 and a new 4 at index 1.
		while (i < mQueue.Count && mQueue[i].priority >= priority)
		{
			++i;
		}
		mQueue.Insert(i, notice);
	}
}
