/*
 * Draws an integer as one sprite per character, reusing a pool of sprites that only grows; sprites
 * that are not needed are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 美术数字: 每位数字是一张图片 (spritePrefix + 数字)
/// </summary>
public class ArtDigits : MonoBehaviour
{
	public enum EAlign
	{
		Left,
		Middle,
		Right,
	}

	public UIAtlas atlas;
	public string spritePrefix = "num_";
	public float digitWidth = 20.0f;

	private List<UISprite> mDigits = new List<UISprite>();

	public void SetValue(int value, EAlign align)
	{
		string text = value.ToString();
		while (mDigits.Count < text.Length)
		{
			UISprite sp = NGUITools.AddSprite(gameObject, atlas, string.Empty);
			sp.name = "Digit" + mDigits.Count;
			mDigits.Add(sp);
		}

		float startX = 0;
		// Offsets the first digit so the row is centred or ends at x 0; for example, three centred
		// digits of width 20 start at -20, giving -20, 0 and 20.
		if (align == EAlign.Middle)
			startX = -digitWidth * (text.Length - 1) / 2.0f;
		else if (align == EAlign.Right)
			startX = -digitWidth * (text.Length - 1);

		for (int i = 0; i < mDigits.Count; i++)
		{
			UISprite sp = mDigits[i];
			sp.gameObject.SetActive(i < text.Length);
			if (i >= text.Length)
				continue;
			// A minus sign is looked up with the same prefix.
			sp.spriteName = spritePrefix + text[i];
			sp.MakePixelPerfect();
			sp.cachedTransform.localPosition = new Vector3(startX + i * digitWidth, 0, 0);
		}
	}
}
