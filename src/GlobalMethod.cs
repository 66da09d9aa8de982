/*
 * Static helpers shared by the UI code: NGUI widget wiring and tinting, sprite sizing,
 * colour-tagged strings, number and time formatting, and lookups that turn cost/reward group IDs
 * into text, lack checks or item lists. Most methods act only on their arguments; bShowID is the
 * shared flag read here, by getIDStr. The time helpers use one fixed base moment, so a
 * CalcTotalSeconds result can be passed back into TotalSecondsToDateString or TimeFromNow. Cost
 * amounts are stored as negative numbers and are negated for display or checking.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

// 全局辅助方法
public static class GlobalMethod
{
    public static bool bShowID = false;
    public static bool bLockFunc = true;
	public static bool bStory = true;

    /// <summary>
    /// A null sender does nothing. With bReplace true, an existing UIButtonMessage is reused and
    /// retargeted, so repeated calls keep one handler.
    /// </summary>
    public static void RegistObjectMessage(GameObject goSender, GameObject goRecver, string szMethod, 
        UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick, bool bReplace = true)
    {
        if (goSender != null)
        {
            UIButtonMessage btnmsg = goSender.GetComponent<UIButtonMessage>();
            // With bReplace false, every call adds another UIButtonMessage, so the handlers stack
            // on the same object.
            if (btnmsg == null || bReplace == false) { btnmsg = goSender.AddComponent<UIButtonMessage>(); }
            btnmsg.target = goRecver;
            btnmsg.functionName = szMethod;
            btnmsg.trigger = trigger;
        }
    }

    /// <summary>
    /// Requires a Collider on go itself. Disabling tints every child sprite and label grey and
    /// enabling applies the given hex colour, unless toggleColor is false.
    /// </summary>
    public static void SetColliderEnable(GameObject go, bool bEnable, bool toggleColor = true, uint color = 0xffFFFFff)
    {
        go.GetComponent<Collider>().enabled = bEnable;
        if (toggleColor)
        {
            SetGameObjectColor(go, bEnable ? NGUIMath.HexToColor(color) : Color.grey);
        }
    }

    public static void SetImageButtonEnable(UIImageButton btn, bool bEnable)
    {
        SetColliderEnable(btn.gameObject, bEnable);
    }

	public static string SetStringColor(string strRes, string strColor)
	{
		return "[" + strColor + "]" + strRes + "[-]";
	}

	/// <summary>
	/// Packs the channels as ARGB and then drops the alpha byte, leaving six hex digits for the
	/// tag. Example: r=255, g=120, b=0 prints val as ffff7800, Substring(2) leaves ff7800, and the
	/// result is [ff7800]text[-].
	/// </summary>
	public static string SetStringColor(string strRes, int r, int g, int b, int a = 255)
	{
		int val = (a << 24) | (r << 16) | (g << 8) | b;
		return "[" + val.ToString("x8").Substring(2) + "]" + strRes + "[-]";
	}

    // 灰度化
    public static void SetGameObjectColor(GameObject go, Color color)
    {
        UISprite[] spArray = go.GetComponentsInChildren<UISprite>();
        foreach (UISprite sp in spArray)
        {
			// Each widget's own alpha is copied into the colour before it is assigned, so only RGB
			// changes and faded widgets stay faded.
			color.a = sp.color.a;
            sp.color = color;
        }

        UILabel[] lbArray = go.GetComponentsInChildren<UILabel>();
        foreach (UILabel lb in lbArray)
        {
			color.a = lb.color.a;
            lb.color = color;
        }
    }

    public static void SetImageButtonSkin(UIImageButton btn, string normal, string hover, string pressed)
    {
        btn.normalSprite = normal;
        btn.hoverSprite = hover;
        btn.pressedSprite = pressed;
        btn.target.spriteName = normal;
    }

    public static long CombineInt32(int high, int low)
    {
        // The cast to uint stops a negative low half from sign-extending over the high half.
        // Example: high=1, low=-1 gives 0x1FFFFFFFF, which is 8589934591.
        long val = (((long)high) << 32) | (uint)low;
        return val;
    }

    public static void Debug(params object[] objs)
    {
        string szLog = "[Debug] ";
        foreach (object obj in objs)
        {
            if (obj != null)
            {
                szLog += obj.ToString() + ",";
            }
            else
            {
                szLog += "null";
            }
        }
        UnityEngine.Debug.Log(szLog.TrimEnd(','));
    }

    public static void DestroyChildren(Transform parent)
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform child = parent.GetChild(i);
            children.Add(child);
        }
        foreach (Transform child in children)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// 修正图片大小
    /// </summary>
    /// <param name="icon">UISprite.</param>
    /// <param name="iWidth">指定宽度.</param>
    /// <param name="iHeight">指定高度.</param>
    /// 缩放图标，两个方法。原来的方法是不变形，如果图片长宽比小于iSize，保持原样，如果大于规定尺寸，
    /// 则保持比例缩小到不超过指定宽高。
    /// 多加了一个参数，判断缩放方法。true表示以小的一边为尺寸，缩小到能盛下指定宽高的最小比例。
    /// 如果bBiger为false，还是原来的方式进行吧
    public static void AdjustIconSize(UISprite icon, int iWidth, int iHeight, bool bBiger = false)
    {
        // MakePixelPerfect resets the scale to the sprite's native size, so v holds the source
        // width and height that give the aspect ratio below.
        icon.MakePixelPerfect();
        Vector3 v = icon.transform.localScale;

        if (bBiger)
        {
            // Fill mode scales both sides to at least the target size and overflows on one side.
            // Example: native 200x100 into 100x100 has aspect 2 > 1, so the height becomes 100 and
            // the width 200.
            if (v.x / v.y > (float)iWidth / iHeight)
            {
                float x = iHeight / v.y * v.x;
                icon.transform.localScale = new Vector3(x, iHeight, 1.0f);
            }
            else
            {
                float y = iWidth / v.x * v.y;
                icon.transform.localScale = new Vector3(iWidth, y, 1.0f);
            }
            return;
        }

        // Fit mode keeps the whole icon inside the box and scales smaller icons up until they
        // touch it. Example: native 200x100 into 100x100 gives 100x50.
        if (v.x / v.y > (float)iWidth / iHeight)
        {
            float y = iWidth / v.x * v.y;
            icon.transform.localScale = new Vector3(iWidth, y, 1.0f);
        }
        else
        {
            float x = iHeight / v.y * v.x;
            icon.transform.localScale = new Vector3(x, iHeight, 1.0f);
        }
    }

    //缩放大小
    public static void ScaleSprite(UISprite sp, float width, float height)
    {
        // A zero side is derived from the other side using the native aspect. Example: native
        // 40x20 with width 80 and height 0 gives a ratio of 2 and a height of 40; the second
        // branch then recomputes the width as 80.
        if (width == 0 || height == 0)
        {
            sp.MakePixelPerfect();
            if (width != 0)
            {
                float xratio = width / sp.cachedTransform.localScale.x;
                height = sp.cachedTransform.localScale.y * xratio;
            }
            if (height != 0)
            {
                float yratio = height / sp.cachedTransform.localScale.y;
                width = sp.cachedTransform.localScale.x * yratio;
            }
        }
        sp.transform.localScale = new Vector3(width, height, 1);
    }

    // 数值显示
    public static string FormatValue(long Value)
    {
        return Fmt2zhCN(Value);
    }
    public static string FormatValue(this int Value)
    {
        return FormatValue((long)Value);
    }
    // 5位数以下缩写
    public static string Fmt2enUS(long val)
    {
        // The thresholds are strict: 1000 prints as 1000, 1500 as 1.5K and 2500000 as 2.5M.
        if (val > 1000000)
        {
            return (val / 1000000.0f).ToString("0.0") + "M";
        }
        else if (val > 1000)
        {
            return (val / 1000.0f).ToString("0.0") + "K";
        }
        else
        {
            return val.ToString();
        }
    }
    // 5位数以下中文显示
    public static string Fmt2zhCN(long val)
    {
        // From 100000 up, the value is shown in units of ten thousand and truncated by integer
        // division: 123456 gives 12万, while 99999 stays 99999.
        if (val >= 100000)
        {
            return (val / 10000).ToString() + "万";
        }
        else
        {
            return val.ToString();
        }
    }

    // 创建动画
    const string AniName = "_UniqueAnimation";
    public static void CreateEffectAnimation(this GameObject root, string strAtlas, string strSprite, bool bOnce = true, float scale = 1.0f)
    {
        CreateEffectAnimation(root, strAtlas, strSprite, Vector3.zero, 0, bOnce, scale);
    }
    // 创建动画
    public static void CreateEffectAnimation(GameObject root, string strAtlas, string strSprite, Vector3 offset, int fps, bool bOnce = true, float scale = 1.0f)
    {
        // 防止重复创建
        if (root.transform.Find(AniName))
        {
            return;
        }

        // The holder child is added before the atlas loads asynchronously, so a repeat call made
        // while loading still finds it by name and returns.
        GameObject ori = NGUITools.AddChild(root);
        ori.name = AniName;
        ori.transform.localScale = new Vector3(scale, scale, 1.0f);

        AssetBundleLoader.LoadAtlas(strAtlas, null, (atlas, sp) => {
            UISprite sprite = NGUITools.AddSprite(ori, atlas, strSprite + "1");
            sprite.MakePixelPerfect();
            sprite.cachedTransform.localPosition = offset + new Vector3(0.0f, 0.0f, -5);
            UISpriteAnimationEx an = sprite.gameObject.AddComponent<UISpriteAnimationEx>();
            // One-shot effects destroy the sprite's parent, which is the named holder, so the
            // guard clears and the effect can be created again.
            an.SetCurSprite(strSprite, false, bOnce ? new OnAnimationEnd(gameObject => { GameObject.Destroy(gameObject.transform.parent.gameObject); }) : null);
            if (bOnce)
            {
                an.AniOnce();
            }
            // A zero fps becomes twice the sprite count of the whole atlas; for example, 12
            // sprites play at 24 frames per second.
            an.mFPS = (fps == 0) ? sprite.atlas.spriteList.Count * 2 : fps;
        });
    }

    public static void DeleteEffectAnimation(GameObject root)
    {
        Transform todel = root.transform.Find(AniName);
        if (todel)
        {
            GameObject.Destroy(todel.gameObject);
        }
    }

    #region 日期时间工具


    //计算总秒数
    public static long CalcTotalSeconds(DateTime now)
    {
        DateTime beginDt = new DateTime(1970, 1, 1, 8, 0, 1);
        long iTotalSeconds = (long)new TimeSpan(now.Ticks - beginDt.Ticks).TotalSeconds;
        return iTotalSeconds;
    }

    //计算总秒数转换为字符串
    public static string TotalSecondsToDateString(long secs)
    {
        DateTime begdt = new DateTime(1970, 1, 1, 8, 0, 1);
        DateTime dt = begdt.AddSeconds(secs);
        DateTime now = DateTime.Today;
        string szStr = string.Empty;
        // A timestamp on today's local date shows hours, minutes and seconds; any other day shows
        // year, month and day.
        if (dt.Year == now.Year && dt.Month == now.Month && dt.Day == now.Day)
        {
            szStr = dt.Hour + "点" + dt.Minute + "分" + dt.Second + "秒";
        }
        else
        {
            szStr = dt.Year + "年" + dt.Month + "月" + dt.Day + "日";
        }
        return szStr;
    }

    //从现在开始算起时间秒数转换为字符串
    public static string TimeFromNow(long secs)
    {
        DateTime begdt = new DateTime(1970, 1, 1, 8, 0, 1);
        DateTime dt = begdt.AddSeconds(secs);
        DateTime now = DateTime.Now;
        // Reports the largest whole unit elapsed. Example: 3 days 5 hours gives 3天, exactly 7 days
        // gives 7天, 8 days gives >7天, and a future timestamp falls through every check to <1分钟.
        TimeSpan span = now - dt;
        if (span.Days > 7)
        {
            return ">7天";
        }
        if (span.Days > 0)
        {
            return span.Days + "天";
        }
        if (span.Hours > 0)
        {
            return span.Hours + "小时";
        }
        if (span.Minutes > 0)
        {
            return span.Minutes + "分钟";
        }
        return "<1分钟";
    }

    #endregion

    // ID信息
    public static string getIDStr(long iID)
    {
        if (bShowID)
        {
            return "[FF0000][ID:" + iID + "][-]";
        }
        return string.Empty;
    }

    // 取第一个字
    public static string GetFirstChar(string text)
    {
        return !string.IsNullOrEmpty(text) ? text.Substring(0, 1) : string.Empty;
    }

    // 聊天截断
    public static string CutHanString(string str, int nChar)
    {
        // A longer string keeps nChar - 1 characters plus an ellipsis: abcdefgh with nChar 5
        // becomes abcd....
        if (str.Length > nChar)
        {
            str = str.Substring(0, nChar - 1) + "...";
        }
        return str;
    }

    // 绑定碰撞盒
    public static BoxCollider AttachBoxCollider(GameObject go, Vector3 size)
    {
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (!box)
        {
            box = go.AddComponent<BoxCollider>();
        }
        box.size = size;
        return box;
    }

	// 计算奖励，返回字符串
	public static string CalcCostString(int iCostGroupID)
	{
		StringBuilder szCost = new StringBuilder();
		// A zero iGroupID in the result means the group was not found, and an empty string is
		// returned.
		G_CostRewardGroup sCRG = FightTeamStructs.GetCostRewardGroup(iCostGroupID);
		if (sCRG.iGroupID != 0)
		{
			for(int i = 0; i < sCRG.res.Length; i++)
			{
				if(sCRG.res[i].iID != 0)
				{
					// Each non-zero resource ID must be a key in GWord.dictResType, because the
					// indexer throws on unknown keys. An iNum of -100 is shown as x100, and the
					// entries are joined by semicolons with the last one trimmed.
					szCost.Append(GWord.dictResType[sCRG.res[i].iID]).Append('x').Append(-sCRG.res[i].iNum).Append(";");
				}
			}
			for(int j = 0; j < sCRG.item.Length; j++)
			{
				if(sCRG.item[j].iID != 0)
				{
					G_ItemBase sItemBase = Item.GetBase(sCRG.item[j].iID);
					szCost.Append(Converter.Bytes2String(sItemBase.szName)).Append('x').Append(-sCRG.item[j].iNum).Append(";");
				}
			}
			return szCost.ToString().TrimEnd(';');
		}
		return string.Empty;
	}

	// 计算是否足够资源
	public static bool CalcLackResource(int iID, bool showTip = true)
	{
		if (iID == 0)
		{
			return true;
		}
		G_CostRewardGroup sGroup;
		sGroup = new G_CostRewardGroup();
		// A zero return means the group does not exist; this is logged and counts as not enough.
		if (FightTeamStructs.G_GetCostRewardGroup(iID, ref sGroup) == 0)
		{
			UnityEngine.Debug.LogError("error id = " + iID);
			return false;
		}

		// Resources fill the front of the array with type 0, and items follow with type 3. The
		// stored negative costs are negated into positive required amounts.
		LackRes[] sArray = new LackRes[sGroup.item.Length + sGroup.res.Length];
		int iIndex = 0;
		for (int i = 0; i < sGroup.res.Length; i++)
		{
			sArray[iIndex].iType = 0;
			sArray[iIndex].iID = sGroup.res[i].iID;
			sArray[iIndex].iCount = -sGroup.res[i].iNum;
			iIndex++;
		}

		for (int i = 0; i < sGroup.item.Length; i++)
		{
			sArray[iIndex].iType = 3;
			sArray[iIndex].iID = sGroup.item[i].iID;
			sArray[iIndex].iCount = -sGroup.item[i].iNum;
			iIndex++;
		}
		if (!MasterData.CalcLackResource(ref sArray, showTip))
		{
			return false;
		}
		return true;
	}
	// 计算实际物品列表
	public static bool PickCostReward(int iGrpID, System.Collections.Generic.List<G_Resource> liRes, System.Collections.Generic.List<G_Resource> liItem)
	{
		// ID 0 adds nothing and counts as success. Entries are appended to the caller's lists,
		// which are not cleared first.
		if (iGrpID == 0)
		{
			return true;
		}
		G_CostRewardGroup sCRG = FightTeamStructs.GetCostRewardGroup(iGrpID);
		if (sCRG.iGroupID != 0)
		{
			for (int i = 0; i < sCRG.res.Length; i++)
			{
				G_Resource sRes = new G_Resource { iID = sCRG.res[i].iID, iCount = sCRG.res[i].iNum };
				// Resources keep their stored sign and are skipped when an equal entry is already
				// in liRes.
				if (sCRG.res[i].iID != 0 && !liRes.Contains(sRes))
				{
					liRes.Add(sRes);
				}
			}
			for (int i = 0; i < sCRG.item.Length; i++)
			{
				if(sCRG.item[i].iID != 0)
				{
					liItem.Add(new G_Resource { iID = sCRG.item[i].iID, iCount = sCRG.item[i].iNum });
				}
			}

			// One buffer of 16 goods IDs serves both random groups. Each non-zero ID is added with
			// count 1 unless an equal entry is already present.
			G_GoodsGroup sGoodsGrp = new G_GoodsGroup();
			sGoodsGrp.iGoodsID = new int[16];
			// 随机1
			ScriptInfo.GetGoodsGroup(sCRG.iItemGroup1, ref sGoodsGrp);
			for (int i = 0; i < sGoodsGrp.iGoodsID.Length; i++)
			{
				G_Resource res = new G_Resource { iID = sGoodsGrp.iGoodsID[i], iCount = 1 };
				if (sGoodsGrp.iGoodsID[i] != 0 && !liItem.Contains(res))
				{
					liItem.Add(res);
				}
			}
			// 随机2
			ScriptInfo.GetGoodsGroup(sCRG.iItemGroup2, ref sGoodsGrp);
			for (int i = 0; i < sGoodsGrp.iGoodsID.Length; i++)
			{
				G_Resource res = new G_Resource { iID = sGoodsGrp.iGoodsID[i], iCount = 1 };
				if (sGoodsGrp.iGoodsID[i] != 0 && !liItem.Contains(res))
				{
					liItem.Add(res);
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// 获取属性评分奖励字符串
	/// </summary>
	/// <param name="rewardID"> </param>
	/// <returns>占位符：[color=#ff7800]  [-]</returns>
	public static string CalcAttrReward(int rewardID)
	{
		G_AttributesReward reward = new G_AttributesReward();
		StringBuilder rewardStr = new StringBuilder(string.Empty);
		// A zero return means there is no reward record, and the result stays empty. Slots with
		// type 0 are skipped.
		if (ScriptInfo.G_GetAttributesReward(rewardID, ref reward) != 0)
		{
			if (reward.iResType1 != 0)
			{
				rewardStr.Append(EquipmentTip.AttrInfoFormat(reward.iResType1, reward.fResNum1));
			}
			if (reward.iResType2 != 0)
			{
				rewardStr.Append(EquipmentTip.AttrInfoFormat(reward.iResType2, reward.fResNum2));
			}
			if (reward.iResType3 != 0)
			{
				rewardStr.Append(EquipmentTip.AttrInfoFormat(reward.iResType3, reward.fResNum3));
			}
			if (reward.iResType4 != 0)
			{
				rewardStr.Append(EquipmentTip.AttrInfoFormat(reward.iResType4, reward.fResNum4));
			}
		}
		return rewardStr.ToString();
	}

	public static int RoundToInt(float f)
	{
		// The cast truncates toward zero after 0.5 is added: 2.5 gives 3 and 2.4 gives 2.
		return (int)(f + 0.5f);
	}
}
